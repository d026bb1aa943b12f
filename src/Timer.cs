using System;
using CalneNor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts down to targetTime in real time, so it keeps running while the game is closed.
/// skipMinutes (bought with ads) brings the end that much earlier.
/// </summary>
public class Timer : MonoBehaviour
{
    public DateTime targetTime;
    public int skipMinutes;
    public Text text;

    /// <summary>
    /// Starts a new countdown of span and saves its start under key.
    /// </summary>
    public void SetTime(TimeSpan span, bool loaded, string key)
    {
        SetTime(DateTime.Now + span, loaded, key);
    }

    /// <summary>
    /// loaded: targetTime comes from a save, whose start is already saved under key; otherwise
    /// now is saved as the start.
    /// </summary>
    public void SetTime(DateTime target, bool loaded, string key)
    {
        targetTime = target;
        if (!loaded)
        {
            SavedData.SetString(key, DateTime.Now.ToString());
        }
    }

    public void SetSkipMinutes(int minutes)
    {
        skipMinutes = minutes;
    }

    public TimeSpan TimeLeft()
    {
        TimeSpan left = targetTime.AddMinutes(-skipMinutes) - DateTime.Now;
        return left > TimeSpan.Zero ? left : TimeSpan.Zero;
    }

    public bool IsDone()
    {
        return TimeLeft() == TimeSpan.Zero;
    }

    /// <summary>
    /// "m:ss", or "h:mm:ss" from an hour up.
    /// </summary>
    public string TimeLeftText()
    {
        TimeSpan left = TimeLeft();
        return left.TotalHours >= 1 ? (int)left.TotalHours + left.ToString(@"\:mm\:ss") : left.ToString(@"m\:ss");
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (text != null)
        {
            text.text = TimeLeftText();
        }
    }
}
