// Stand-ins for the outside services behind the game's own wrappers: the ads service shows a video
// and reports it watched to the end, the analytics service logs custom events, and the store
// answers every purchase unpaid unless a test's own call sets it to answer paid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public static class Advertisement
    {
        public static void Show(string placementId, Action<ShowResult> resultCallback)
        {
            Debug.Log("Ads: " + placementId + " watched to the end");
            if (resultCallback != null) resultCallback(ShowResult.Finished);
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string eventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics: " + eventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
        }
    }
}

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        /// <summary>Set by a test's own call only.</summary>
        internal static bool AnswersPaid;

        public static void Purchase(string productId, Action<bool> onResult)
        {
            Debug.Log("Store: " + productId + (AnswersPaid ? " paid" : " not paid"));
            onResult(AnswersPaid);
        }
    }
}
