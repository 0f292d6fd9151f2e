/*
 * When the mother cat enters this trigger, asks the scene's gameManager to play a yankee voice
 * line, subject to its cooldown.
 */
using UnityEngine;

public class Hit_Yankee : MonoBehaviour
{
    void OnTriggerEnter( Collider other){
        if(other.gameObject.CompareTag("Mama_cat")){
            GameObject.Find("gameManager").GetComponent<gameManager>().PlayCV_yanky();
        }
    }

    void Update()
    {
        
    }
}
