using UnityEngine;


/// <summary>
/// Hooks for kid behaviour; Forrow, Reform, Corrupt and the Home trigger have empty bodies.
/// </summary>
public class KidController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Forrow()
    {
    }
    public void Reform()
    {
    }

    public void Corrupt()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Home"))
        {
            
        }
    }
}
