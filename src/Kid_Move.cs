/*
 * Moves a kid one grid unit at a time so the line trails the mother. The first kid heads toward
 * the mother and every later kid toward the kid just ahead in Mother_Move.Kids_List. A new step is
 * picked only after the last one is finished, and only while the mother's move_flag is set. The
 * kid moves at the mother's published speed. When the mother reaches home, every kid reports in to
 * gameManager and removes itself.
 */
using UnityEngine;

public class Kid_Move : MonoBehaviour
{
    Vector3 MoveX = new Vector3(1, 0, 0);
    Vector3 MoveZ = new Vector3(0, 0, 1);
    public float Speed = 1f;
    [System.NonSerialized] public float _nowDashTime;
    [Header("走るSPEEDレート")] public float dashSpeedRate = 1.7f;
    [Header("疲労SPEEDレート")] public float hirouSpeedRate = 0.3f;
    [Header("走ることができる時間")] public float dashTime = 3;

    Vector3 target;
    Vector3 prevPos;
    public int Boss_Number;
    public int Now_Number;
    Vector3 Boss_pos;
    Vector3 Next;

    Rigidbody rb;
    public static int Goal_count;
    void Start()
    {
        var cats = Mother_Move.Kids_List[Boss_Number];
        // Mama_Num was incremented before this kid was spawned and added, so after the decrement
        // Boss_Number is this kid's own index in Kids_List. The first kid gets 0 and follows the
        // mother; kid n follows index n-1.
        Boss_Number = Mother_Move.Mama_Num;
        Now_Number = Boss_Number;
        Boss_Number--;
        target = transform.position;
        rb = GetComponent<Rigidbody>();
    }

    void Update()
    {

        // On any frame the mother's home flag is set, every kid adds to Goal_count, reports one
        // cat home to gameManager, asks for a kid voice line and is destroyed.
        if (Mother_Move.GoHome_flag)
        {
            if(Boss_Number == 0)
            {
                target = transform.position + MoveZ;
                Goal_count++;
            }
            else
            {
                SetTargetPosition();
                Goal_count++;
            }
            
            GameObject.Find("gameManager").GetComponent<gameManager>().CatGoHome(1);
            GameObject.Find("gameManager").GetComponent<gameManager>().PlayCV_Kid();
            Destroy(gameObject);
        }
        else
        {
            // A step is chosen only once the previous one is complete and the mother has started a
            // step of her own, so kids stay still while she stands.
            if (transform.position == target && Mother_Move.move_flag == true)
            {
                if(Boss_Number == 0)
                {
                    First_SetTargetPosition();
                }
                else
                {
                    SetTargetPosition();
                }
                
            }
            Move();
        }

    }

    void First_SetTargetPosition()
    {
        Vector3 mother_pos;
        // Looks up the mother by her spawned object's name each time a step is chosen.
        mother_pos = GameObject.Find("Mama_cat_Master(Clone)").GetComponent<Transform>().position;
        Vector3 kids_pos;
        kids_pos = transform.position;
        Vector3 mother_kids_DiffVec;
        mother_kids_DiffVec = mother_pos - kids_pos;

        prevPos = target;

        // x is checked before z, and only gaps of at least one unit count. Mother at (3,0,2) from
        // a kid at (1,0,0) gives a diff of (2,0,2), so the kid steps +x. Within one unit on both
        // axes, target stays on the current cell and the kid waits.
        if (mother_kids_DiffVec.x >= MoveX.x)
        {
            target = transform.position + MoveX;
            return;
        }
        else if (mother_kids_DiffVec.x <= -MoveX.x)
        {
            target = transform.position - MoveX;
            return;
        }
        else if (mother_kids_DiffVec.z >= MoveZ.z)
        {
            target = transform.position + MoveZ;
            return;
        }
        else if (mother_kids_DiffVec.z <= -MoveZ.z)
        {
            target = transform.position - MoveZ;
            return;
        }
        return;
        
    }
    void SetTargetPosition()
    {
        Vector3 Next;
        // Uses the same x-first, one-unit rule as First_SetTargetPosition, aimed at the kid one
        // place ahead.
        Next = Mother_Move.Kids_List[Boss_Number - 1].transform.position;
        Vector3 kids_pos;
        kids_pos = transform.position;
        Vector3 sub;
        sub = Next - kids_pos;

        prevPos = target;

        if (sub.x >= MoveX.x)
        {
            target = transform.position + MoveX;
            
        }
        else if (sub.x <= -MoveX.x)
        {
            target = transform.position - MoveX;
            
        }
        else if (sub.z >= MoveZ.z)
        {
            target = transform.position + MoveZ;
            
        }
        else if (sub.z <= -MoveZ.z)
        {
            target = transform.position - MoveZ;
            
        }
        else         
        { 
            return;
        }

    }

    void Move()
    {
        if (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift))
        {
            // Speed is the mother's last result, 1.2 times while Shift is held, with no stamina of
            // its own.
            transform.position = Vector3.MoveTowards(transform.position, target, Mother_Move.resultMoveSpeed * Time.deltaTime * 1.2f);
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, target, Mother_Move.resultMoveSpeed * Time.deltaTime);
            
        }

    }

}
