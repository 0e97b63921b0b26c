// Stand-in for the AppsFlyer attribution SDK: rich events written to the log.
using System.Collections.Generic;
using UnityEngine;

public class AppsFlyer
{
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<string, string> pair in eventValues)
            pairs.Add(pair.Key + "=" + pair.Value);
        Debug.Log("AppsFlyer " + eventName + " " + string.Join(", ", pairs));
    }
}
