/*
 * Moves the mother cat one grid unit at a time from the arrow or WASD keys. Through static fields
 * it publishes the state the kids and camera read: kid count, spawned kids in order, whether a
 * step is under way, current speed and whether she is home. A new target is chosen only after the
 * previous one is reached; Move then eases toward it at a speed set by Shift and a dash stamina.
 * Triggers add kids or flag arrival home, and a coroutine plays alternating footsteps paced by
 * that speed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mother_Move : MonoBehaviour
{
    Vector3 MoveX = new Vector3(1, 0, 0);
    Vector3 MoveZ = new Vector3(0, 0, 1);
    public float Speed = 1f;
    /// <summary>
    /// Dash stamina in seconds, kept between 0 and dashTime. It drains while Shift is held and
    /// refills slowly otherwise.
    /// </summary>
    [System.NonSerialized] public float _nowDashTime;
    [Header("走るSPEEDレート")] public float dashSpeedRate = 1.7f;
    [Header("疲労SPEEDレート")] public float hirouSpeedRate = 0.3f;
    [Header("走ることができる時間")] public float dashTime = 3;


    float moveTime;
    /// <summary>
    /// Speed used by the last Move. Kid_Move moves at this rate and the footstep coroutine paces
    /// itself by it.
    /// </summary>
    public static float resultMoveSpeed;
    Vector3 target;
    Vector3 prevPos;

    Rigidbody rb;
    public static int Mama_Num;
    /// <summary>
    /// Set when a key starts a step and cleared at the next arrival. Kid_Move only picks a new step
    /// while it is true.
    /// </summary>
    public static bool move_flag = false;
    public GameObject Kids;
    public static List<GameObject> Kids_List = new List<GameObject>();
    public static bool GoHome_flag;
    // Start is called before the first frame update
    void Start()
    {
        // Statics outlive a scene load, so each stage starts with an empty line.
        Mama_Num = 0;
        Kids_List.Clear();
        GoHome_flag = false;
        move_flag = false;
        _nowDashTime = dashTime;
        target = transform.position;
        rb = GetComponent<Rigidbody>();

        StartCoroutine(CT_StepSE());
    }

    // Update is called once per frame
    void Update()
    {
        // 目的位置に到達したら、方向キーに応じて向きを変える
        if (transform.position == target)
        {
            // Cleared before SetTargetPosition so it stays false when no key is held or the way is
            // blocked.
            move_flag = false;
            SetTargetPosition();
            // Arrival frames add a little stamina on top of the refill in Move.
            _nowDashTime+=1*Time.deltaTime;
        }
        // 目的地の方向に移動する
        Move();
    }

    void SetTargetPosition()
    {
        // Mask for layer 9 alone. Only colliders on it block, found by a 0.5-unit ray from the
        // current cell toward the next.
        int layer = 1 << 9;   //Collision検出用のレイヤー

        prevPos = target;

        if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
        {
            // Blocked, so target stays on the current cell. The next frame arrives at once and
            // reads the keys again.
            if (Physics.Raycast(prevPos, MoveX, 0.5f, layer))
            {
                target = prevPos;
                return;
            }
            target = transform.position + MoveX;
            move_flag = true;
        }
        else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
        {
            if (Physics.Raycast(prevPos, -MoveX, 0.5f, layer))
            {
                target = prevPos;
                return;
            }
            target = transform.position - MoveX;
            move_flag = true;
        }
        else if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
        {
            if (Physics.Raycast(prevPos, MoveZ, 0.5f, layer))
            {
                target = prevPos;
                return;
            }
            target = transform.position + MoveZ;
            move_flag = true;
        }
        else if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
        {
            if (Physics.Raycast(prevPos, -MoveZ, 0.5f, layer))
            {
                target = prevPos;
                return;
            }
            target = transform.position - MoveZ;
            move_flag = true;
        }
        else
        {
            move_flag =false;
        }
    }


    // オブジェクトを移動させる
    void Move()
    {

        if (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift))
        {
            // Full dash while stamina lasts. Once it reaches 0, holding Shift gives the tired rate
            // instead.
            if (0 < _nowDashTime)
            {
                transform.position = Vector3.MoveTowards(transform.position, target, Speed * Time.deltaTime * dashSpeedRate);
                resultMoveSpeed = Speed * dashSpeedRate;
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, target, Speed * Time.deltaTime * hirouSpeedRate);
                resultMoveSpeed = Speed * hirouSpeedRate;
                
            }
            // Drains one per second while Shift is held, even when standing still, and clamps at
            // 0.
            _nowDashTime -= 1 * Time.deltaTime;
            if (_nowDashTime < 0)
            {
                _nowDashTime = 0;
            }

        }
        else
        {

            // Normal walking needs a full gauge, so after any dash the tired rate applies until it
            // refills. From empty, at 0.3 per second with dashTime 3, that takes about 10 seconds.
            if (dashTime <= _nowDashTime)
            {
                transform.position = Vector3.MoveTowards(transform.position, target, Speed * Time.deltaTime);
                resultMoveSpeed = Speed;

            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, target, Speed * Time.deltaTime * hirouSpeedRate);
                resultMoveSpeed = Speed * hirouSpeedRate;
            }

            _nowDashTime += 0.3f * Time.deltaTime;
            if (dashTime < _nowDashTime)
            {
                _nowDashTime = dashTime;
            }

        }
    }

    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.CompareTag("Nyankee"))
        {
            // Kid_Move.Start reads this count to work out the new kid's place in Kids_List.
            Mama_Num++;
            // Each coordinate is truncated toward zero, so the kid starts on whole numbers.
            GameObject kid = Instantiate(Kids, new Vector3((int)transform.position.x, (int)transform.position.y, (int)transform.position.z), Quaternion.identity);
            Kids_List.Add(kid);
        }


        if (collision.gameObject.CompareTag("Home"))
        {
            // Every kid sees this in its next Update and goes home.
            GoHome_flag = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Home"))
        {
            // Leaving home resets the line, so kids picked up afterwards start again from index 0.
            Mama_Num = 0;
            Kids_List.Clear();
            GoHome_flag = false;
        }
    }


    /// <summary>
    /// Alternates SE_0 and SE_1 under the SE_step child, playing only on turns where move_flag is
    /// set. After each turn a budget of 50 is worn down by resultMoveSpeed per frame. The gap is
    /// therefore about 50 frames at speed 1 and about 30 at a dash of 1.7, counted in frames rather
    /// than seconds.
    /// </summary>
    private IEnumerator CT_StepSE(){

        
        AudioSource[] SE = new AudioSource[2];
        for(int i=0; i < SE.Length ; i++){
            SE[i] = transform.Find("SE_step/SE_" + i).GetComponent<AudioSource>();
        }
        int playID = 0;

        float coolTime = 0;

        while(true){

            if(move_flag){
                SE[playID].Play();
            }

            playID++;
            if(SE.Length <= playID){
                playID = 0;
            }

            while(true){
                coolTime -= resultMoveSpeed;
                if(coolTime < 0){
                    break;
                }
                yield return null;
            }
            

            coolTime = 50f;        
            yield return null;
        }
    }

}
