using UnityEngine;


/// <summary>
/// Holds a Mother reference and count; no logic yet.
/// </summary>
public class Kid_count : MonoBehaviour
{
    public GameObject Mother;
    public int Have_kids;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
}
