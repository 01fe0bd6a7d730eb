// Stand-in for the Facebook SDK's app events: keeps and logs the events.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static List<string> loggedEvents = new List<string>();

        public static void LogAppEvent(string logEvent)
        {
            loggedEvents.Add(logEvent);
            Debug.Log("FB app event: " + logEvent);
        }
    }
}
