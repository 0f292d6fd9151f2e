using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the seconds of play between TimerStart and TimerStop and shows them in the Text on this
/// object.
/// </summary>
public class ui_timer : MonoBehaviour
{
    bool isCounting;
    float time;

    public void TimerStart()
    {
        isCounting = true;
    }

    public void TimerStop()
    {
        isCounting = false;
    }

    void Update()
    {
        if (isCounting)
        {
            time += Time.deltaTime;
        }
        GetComponent<Text>().text = time.ToString("0.00");
    }
}
