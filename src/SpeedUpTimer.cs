using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the time left on another Timer, e.g. the egg's in the speed-up popup.
/// </summary>
public class SpeedUpTimer : MonoBehaviour
{
    public Text text;
    Timer timer;

    public void Init(Timer _timer)
    {
        timer = _timer;
    }

    void Update()
    {
        if (timer != null)
        {
            text.text = timer.TimeLeftText();
        }
    }
}
