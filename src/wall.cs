using UnityEngine;

public class wall : MonoBehaviour
{
    public Sprite[] mapChip;
    // Start is called before the first frame update
    void Start()
    {
        // About 70% of walls get a random chip sprite; the rest keep the default.
        if(Random.value < 0.7f){
            transform.Find("chip").GetComponent<SpriteRenderer>().sprite = mapChip[Random.RandomRange(0,mapChip.Length)];
        }
    }
}
