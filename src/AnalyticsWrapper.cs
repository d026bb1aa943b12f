using UnityEngine;
using System;
using CalneNor;

/// <summary>
/// Single persistent instance that reports play time in 5 minute steps.
/// </summary>
public class AnalyticsWrapper : MonoBehaviour {
    static AnalyticsWrapper instance;
    int last_minutes_tracked;
    const int MINUTES_TRACK_INTERVAL = 5;

    void Start() {
        // if this is the first instance, make this object the instance
        if (instance == null) {
            instance = this;
            UnityEngine.Object.DontDestroyOnLoad(instance);
            instance.Init();
        } else {
            // Duplicates from reloaded scenes remove only this component.
            UnityEngine.Object.DestroyImmediate(this);
        }
    }

    void Init() {
        // Rounds down to the last whole step, e.g. 17 minutes played gives 15.
        last_minutes_tracked = (int)(Math.Floor(SavedData.total_play_time/60/MINUTES_TRACK_INTERVAL) * MINUTES_TRACK_INTERVAL);
    }

    /// <summary>
    /// Sends at most once per key, ever, by persisting a marker key; with no action the key is sent
    /// as the action.
    /// </summary>
    public static void TrackEventOnce(string key, string action = null, string label = null, int value = Int32.MinValue) {
        string tracker_key = "tracked "+key;
        if (!SavedData.HasKey(tracker_key)) {
            GoogleAnalytics.TrackEvent("First Time", action ?? key, label, value);
            SavedData.SetInt(tracker_key, 1);
        }
    }

    void Update () {
        // Advances one step per frame, so a large jump in play time is reported over several
        // frames.
        if (SavedData.total_play_time/60 >= last_minutes_tracked + MINUTES_TRACK_INTERVAL) {
            last_minutes_tracked += MINUTES_TRACK_INTERVAL;
            GoogleAnalytics.TrackEvent("Played for "+last_minutes_tracked+" minutes", null, null, Int32.MinValue);
        }
    }
}
