// Stand-in for Unity's ad and analytics services, written for this project: no ad is shown and
// nothing goes on the network; what is asked is recorded and printed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>Every ad shown: "interstitial", or "rewarded" for one shown with options.</summary>
        public static readonly List<string> shown = new List<string>();

        /// <summary>How the player leaves an ad shown with options; a test may set another.</summary>
        public static ShowResult result = ShowResult.Finished;

        internal static void Reset()
        {
            shown.Clear();
            result = ShowResult.Finished;
        }

        public static bool IsReady() => true;

        public static void Show()
        {
            shown.Add("interstitial");
            Console.WriteLine("  ad interstitial");
        }

        public static void Show(string placementId, ShowOptions options)
        {
            shown.Add("rewarded");
            Console.WriteLine("  ad rewarded: " + result);
            options.resultCallback?.Invoke(result);
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static readonly List<(string name, IDictionary<string, object> data)> events = new List<(string, IDictionary<string, object>)>();

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            events.Add((customEventName, eventData));
            var fields = new List<string>();
            foreach (var pair in eventData) fields.Add(pair.Key + "=" + pair.Value);
            Console.WriteLine("  analytics " + customEventName + " " + string.Join(", ", fields));
        }
    }
}
