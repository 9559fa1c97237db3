// Stand-in for the Umeng analytics SDK, which is not to be had here: each call prints a line.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) => Debug.Log("analytics start " + appKey + " " + channelId);
        public static void Event(string eventId, string label) => Debug.Log("analytics event " + eventId + " " + label);
    }

    public static class GA
    {
        public static void StartLevel(string level) => Debug.Log("analytics level " + level);
    }
}
