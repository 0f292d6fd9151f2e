using UnityEngine;

/// <summary>
/// Both fields hold the same Animator; only one axis parameter is set per frame, in right, left,
/// up, down priority, matching Mother_Move.
/// </summary>
public class Kid_Anim : MonoBehaviour
{
    Animator walk_x;
    Animator walk_y;

    Vector3 AnimVec;
    // Start is called before the first frame update
    void Start()
    {
        walk_x = GetComponent<Animator>();
        walk_y = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Reset each frame so releasing keys returns to idle.
        walk_x.SetFloat("SpeedX", 0f);
        walk_y.SetFloat("SpeedY", 0f);
        if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
        {
            walk_x.SetFloat("SpeedX", 1f);
        }
        else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
        {
            walk_x.SetFloat("SpeedX", -1f);
        }
        else if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
        {

           walk_y.SetFloat("SpeedY", 1f);
        }
        else if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
        {
            walk_y.SetFloat("SpeedY", -1f);
        }
    }
}
