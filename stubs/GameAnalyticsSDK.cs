// Stand-in for the GameAnalytics SDK: the resource flow type and the design and resource events,
// written to the log.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Source
    }

    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Debug.Log("GameAnalytics design " + eventName + " " + eventValue);
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Debug.Log("GameAnalytics resource " + flowType + " " + currency + " " + amount + " " + itemType + " " + itemId);
        }
    }
}
