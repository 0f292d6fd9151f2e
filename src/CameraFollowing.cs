/*
 * Keeps the camera over the mother cat on the ground plane and zooms out as her line of kids
 * grows. Each frame it reads the kid count from Mother_Move and works out a target orthographic
 * size. It eases the camera toward that size, then clamps x and z so the view stays inside limits
 * that depend on that size and on offset.
 */
using UnityEngine;

public class CameraFollowing : MonoBehaviour
{
    private GameObject playerObj;
    public Vector3 targetPos;

    Vector3 bottomLeftPos;
    Vector3 topRightPos;
    public Vector3 offset = new Vector3(24, 0,24);
    Camera cam;
    float transitionCamSize;
    public int kidsNumber;
    float defaultCamSize;


    //zoomが変化する子の数
    public int zoomOutifKidsNumberOverThan = 3;
    // Use this for initialization
    void Start()
    {
        playerObj = GameObject.FindGameObjectWithTag("Mama_cat");

        cam = GetComponent<Camera>();
        transitionCamSize = cam.orthographicSize;

        defaultCamSize = cam.orthographicSize;
    }
    // Update is called once per frame
    void Update()
    {
        kidsNumber = Mother_Move.Mama_Num;
        //子供の数に応じてズーム
        transitionCamSize = defaultCamSize + Mathf.Max( kidsNumber ,zoomOutifKidsNumberOverThan) - zoomOutifKidsNumberOverThan;
        transitionCamSize = Mathf.Min(transitionCamSize, 13);

        //ズーム移動
        cam.orthographicSize = (cam.orthographicSize*19 + transitionCamSize*1)/20;
        
        float landSize = cam.orthographicSize;
        float camHei = landSize * 2;
        // A 16:9 screen: the width follows from the height, and x gets the long side.
        float camWi = landSize * 2 / 9 * 16;
        // Each bound is half of what is left of 49 after subtracting the view size. With size 5
        // (height 10, width about 17.8), x may range about ±15.6 and z ±19.5 before offset is
        // added.
        bottomLeftPos = new Vector3(-(49 - camWi) / 2, 0, -(49 - camHei) / 2);
        topRightPos = new Vector3( (49 - camWi) / 2, 0, (49 - camHei) / 2);
        float x = Mathf.Clamp(playerObj.transform.position.x, bottomLeftPos.x + offset.x, topRightPos.x + offset.x);
        float z = Mathf.Clamp(playerObj.transform.position.z, bottomLeftPos.z + offset.z, topRightPos.z + offset.z);
        transform.position = new Vector3(x, transform.position.y, z);

       

    }
}
