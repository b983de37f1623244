// Stand-in for the game's services: UnityEngine.Advertisements (Unity Ads), UnityEngine.Analytics and TwitterKit.Unity.TwitterSession; they print what they would have sent.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    // Supported; ready once initialized. Show prints "Ad shown"; the ad plays for a second of game
    // time (the game goes on meanwhile), then reports its result.
    public static class Advertisement
    {
        static bool s_Initialized;

        // Stand-in extra: the result Show reports (kept until changed).
        public static ShowResult nextResult = ShowResult.Finished;

        // Stand-in extra: false makes IsReady stay false (no ad to show).
        public static bool available = true;

        public static bool isSupported { get { return true; } }

        public static void Initialize(string gameId, bool testMode)
        {
            s_Initialized = true;
        }

        public static bool IsReady()
        {
            return s_Initialized && available;
        }

        public static void Show()
        {
            Show(null);
        }

        // Not ready: nothing shown, the callback gets Failed.
        public static void Show(ShowOptions options)
        {
            ShowResult result = ShowResult.Failed;
            if (IsReady())
            {
                Engine.Output.WriteLine("Ad shown");
                result = nextResult;
            }
            if (options != null && options.resultCallback != null) Engine.After(1f, null, () => options.resultCallback(result));
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        // Prints "Analytics: <name> {k=v, ...}".
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            List<string> pairs = new List<string>();
            if (eventData != null)
            {
                foreach (KeyValuePair<string, object> pair in eventData)
                {
                    pairs.Add(pair.Key + "=" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
                }
            }
            Engine.Output.WriteLine("Analytics: " + customEventName + " {" + string.Join(", ", pairs) + "}");
        }
    }
}

namespace TwitterKit.Unity
{
    public class TwitterSession
    {
    }
}
