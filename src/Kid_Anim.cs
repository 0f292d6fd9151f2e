using UnityEngine;

/// <summary>
/// Both fields hold the same Animator; only one axis parameter is set per frame, from the kid's own
/// step, which can differ from the keys while it trails the mother round a corner.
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
        AnimVec = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 step = transform.position - AnimVec;
        AnimVec = transform.position;
        // Reset each frame so a kid standing still returns to idle.
        walk_x.SetFloat("SpeedX", 0f);
        walk_y.SetFloat("SpeedY", 0f);
        if (step.x > 0)
        {
            walk_x.SetFloat("SpeedX", 1f);
        }
        else if (step.x < 0)
        {
            walk_x.SetFloat("SpeedX", -1f);
        }
        else if (step.z > 0)
        {

           walk_y.SetFloat("SpeedY", 1f);
        }
        else if (step.z < 0)
        {
            walk_y.SetFloat("SpeedY", -1f);
        }
    }
}
