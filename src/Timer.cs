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
    // Optional bar, scaled along x from 0 to 1 as the time runs out.
    public Transform fill;
    DateTime startTime;

    /// <summary>
    /// Starts a new countdown of span and saves its start under key.
    /// </summary>
    public void SetTime(TimeSpan span, bool loaded, string key)
    {
        SetTime(DateTime.Now + span, loaded, key);
    }

    /// <summary>
    /// loaded: targetTime comes from a save, so the start saved under key is read back instead of
    /// saving now as the start.
    /// </summary>
    public void SetTime(DateTime target, bool loaded, string key)
    {
        targetTime = target;
        if (loaded)
        {
            startTime = DateTime.Parse(SavedData.GetString(key, DateTime.Now.ToString()));
        }
        else
        {
            startTime = DateTime.Now;
            SavedData.SetString(key, startTime.ToString());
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
        if (fill != null)
        {
            double total = (targetTime.AddMinutes(-skipMinutes) - startTime).TotalSeconds;
            float done = total > 0 ? 1 - (float)(TimeLeft().TotalSeconds / total) : 1;
            fill.localScale = new Vector3(done, 1, 1);
        }
    }
}
