// Stand-in for the maker's SDK ad service (CalneNor.AdServices, AdLocations): every ad ends at once, watched to the end.
using UnityEngine;

namespace CalneNor
{
    public static class AdLocations
    {
        public const string movie_theater = "movie_theater";
        public const string purchase_time_limit = "purchase_time_limit";
    }

    public static class AdServices
    {
        // 0 idle, 2 the last ad is over (ad_completed tells whether it was watched to the end).
        public static int state;
        public static bool ad_completed;

        public static bool ShowAd(string location, object callback = null)
        {
            Debug.Log("Ad " + location);
            state = 2;
            ad_completed = true;
            return true;
        }
    }
}
