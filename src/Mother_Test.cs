/*
 * A simpler grid mover driven only by the arrow keys. On reaching its target it picks the next
 * one-unit step, with priority right, left, up, down, and moves toward it at Speed, or 1.2 times
 * that with Shift held. Unlike Mother_Move it has no stamina and publishes no shared state.
 */
using UnityEngine;

public class Mother_Test : MonoBehaviour
{
    Vector3 MoveX = new Vector3(1, 0, 0);
    Vector3 MoveZ = new Vector3(0, 0, 1);
    public float Speed = 1f;
    Vector3 target;
    Vector3 prevPos;
    float res_x;
    float res_z;

    void Start()
    {
        target = transform.position;
    }


    void Update()
    {

        if (transform.position == target)
        {
            SetTargetPosition();
        }
        Move();
    }


    void SetTargetPosition()
    {
        int layer = 1 << 9;

        prevPos = target;

        if (Input.GetKey(KeyCode.RightArrow))
        {
            target = transform.position + MoveX;
            // The target is set first, then undone if a layer-9 collider lies within half a unit.
            // That leaves the mover on its cell to try again next frame.
            if (Physics.Raycast(prevPos, MoveX, 0.5f, layer))
            {
                target = prevPos;
            }
        }
        else if (Input.GetKey(KeyCode.LeftArrow))
        {
            target = transform.position - MoveX;
            if (Physics.Raycast(prevPos, -MoveX, 0.5f, layer))
            {
                target = prevPos;
            }
        }
        else if (Input.GetKey(KeyCode.UpArrow))
        {
            target = transform.position + MoveZ;
            if (Physics.Raycast(prevPos, MoveZ, 0.5f, layer))
            {
                target = prevPos;
            }
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            target = transform.position - MoveZ;
            if (Physics.Raycast(prevPos, -MoveZ, 0.5f, layer))
            {
                target = prevPos;
            }
        }
    }
    void ObjectCheck()
    {
        
    }

    void Move()
    {
        if (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift))
        {
            transform.position = Vector3.MoveTowards(transform.position, target, Speed * Time.deltaTime * 1.2f);
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, target, Speed * Time.deltaTime);
        }
    }
}
