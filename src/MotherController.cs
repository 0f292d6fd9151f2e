/*
 * Counts kids picked up by collision with a Nyankee-tagged object: it raises Have_kids, records
 * the kids prefab in kidsList and spawns a copy at the mother's pose. Enemy-tagged collisions are
 * routed to Attacked.
 */
using System.Collections.Generic;
using UnityEngine;


public class MotherController : MonoBehaviour
{
    public List<GameObject> kidsList = new List<GameObject>();
    public List<Vector3> WalkList = new List<Vector3>();
    public int Have_kids;
    private int One_GetKids;
    public GameObject kids;
    // Start is called before the first frame update
    void Start()
    {
    }


    void OnCollisionEnter(Collision collision) 
    {
        if (collision.gameObject.CompareTag("Nyankee"))
        {
            Have_kids++;
            // Stores the prefab reference, not the instance that Instantiate returns.
            kidsList.Add(kids);
            Instantiate(kids, gameObject.transform.position, gameObject.transform.rotation);
        }
        if(collision.gameObject.CompareTag("Enemy"))
        {
            Attacked();
        }
    }
    private void Attacked()
    {
       
    }
}
