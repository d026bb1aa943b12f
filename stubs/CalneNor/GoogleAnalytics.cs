// Stand-in for the maker's SDK analytics (CalneNor.GoogleAnalytics): each event or page view goes to the log and to `events`.
using System.Collections.Generic;
using UnityEngine;

namespace CalneNor
{
    public static class GoogleAnalytics
    {
        // Stand-in's own: every event and page view so far, for the host's `state` command.
        public static readonly List<string> events = new List<string>();

        public static void TrackEvent(string category, string action = null, string label = null, int value = int.MinValue)
        {
            Track("event " + category + (action != null ? " / " + action : "") + (label != null ? " / " + label : "") + (value != int.MinValue ? " / " + value : ""));
        }

        public static void TrackPageview(string page)
        {
            Track("page " + page);
        }

        static void Track(string line)
        {
            events.Add(line);
            Debug.Log("Analytics " + line);
        }
    }
}
