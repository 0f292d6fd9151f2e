using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the score it is given in the Text on this object.
/// </summary>
public class ui_score : MonoBehaviour
{
    public void ReloadScore(int score)
    {
        GetComponent<Text>().text = score.ToString();
    }
}
