using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cells its walker (RandamAI) has reached, in order.
/// </summary>
public class Nyanki_Move : MonoBehaviour
{
    public List<Vector3> MoveLists = new List<Vector3>();
}
