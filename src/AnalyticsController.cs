/*
 * Static, stateless bridge for game events: design and resource events go to the GameAnalytics
 * SDK, while Flurry and round-end events become Unity log lines.
 */
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;

/// <summary>
/// Sends the game's analytics events to the analytics services.
/// </summary>
public static class AnalyticsController
{
    public static void GameAnalyticsDesignEvent(string[] eventParts, float value = 0)
    {
        // Parts are joined with colons, so {"Item","Unlocked","Car","3"} becomes
        // Item:Unlocked:Car:3.
        GameAnalytics.NewDesignEvent(string.Join(":", eventParts), value);
    }

    public static void GameAnalyticsCurrencyEvent(GAResourceFlowType flowType, int amount, CurrencyType currency, string itemId, Utils.AnalyticsItemType itemType)
    {
        // The enum names become the currency and item-type strings. The SDK takes currency before
        // amount, so the order differs from this method's parameters.
        GameAnalytics.NewResourceEvent(flowType, currency.ToString(), amount, itemType.ToString(), itemId);
    }

    public static void FlurryEvent(string eventName, Dictionary<string, string> parameters)
    {
        Debug.Log("Flurry event " + eventName + " " + Join(parameters));
    }

    /// <summary>
    /// The round-end event of a game scene: its result and properties.
    /// </summary>
    public static void RoundEndEvent(string result, List<KeyValuePair<string, object>> parameters)
    {
        Debug.Log("Round end " + result + " " + Join(parameters));
    }

    /// <summary>
    /// Formats pairs as key=value joined by ", ". An empty sequence gives an empty string, and a
    /// null value prints as nothing after the equals sign.
    /// </summary>
    private static string Join<T>(IEnumerable<KeyValuePair<string, T>> parameters)
    {
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<string, T> pair in parameters)
            pairs.Add(pair.Key + "=" + pair.Value);
        return string.Join(", ", pairs);
    }
}
