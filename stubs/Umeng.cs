// Stand-in for the Umeng analytics SDK (namespace Umeng): the calls are written to the log.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void Event(string eventId) { Debug.Log("Umeng.Analytics.Event " + eventId); }
        public static void Event(string eventId, string label) { Debug.Log("Umeng.Analytics.Event " + eventId + " " + label); }
    }

    public static class GA
    {
        public static void FailLevel(string level) { Debug.Log("Umeng.GA.FailLevel " + level); }
    }
}
