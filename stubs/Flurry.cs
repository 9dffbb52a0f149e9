// Stand-in for the Flurry analytics SDK: nothing leaves this machine. A session starts when asked,
// and each event is recorded by printing it, with its parameters and the user id, to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Analytics
{
    public class Flurry : MonoBehaviour
    {
        bool inSession;

        public void StartSession(string iOSApiKey, string androidApiKey)
        {
            inSession = true;
            FlurryAndroid.Print("Flurry session started");
        }

        // Not recorded before a session has started.
        public bool LogEvent(string eventName, Dictionary<string, string> parameters = null)
        {
            if (inSession)
                FlurryAndroid.Print("Flurry event " + eventName + " {" + string.Join(", ", (parameters ?? new Dictionary<string, string>()).Select(p => p.Key + "=" + p.Value))
                    + "} user " + FlurryAndroid.userId);
            return inSession;
        }
    }

    public static class FlurryAndroid
    {
        static bool logEnabled;
        internal static string userId;

        public static void SetLogEnabled(bool enabled) => logEnabled = enabled;
        public static void SetUserId(string id) => userId = id;

        internal static void Print(string line)
        {
            if (logEnabled)
                Debug.Log(line);
        }
    }
}
