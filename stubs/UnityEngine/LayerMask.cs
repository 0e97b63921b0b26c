// Stand-in for the Unity engine's UnityEngine.LayerMask: "Default" is 0, "UI" 5, and every other
// layer name gets its own number from 8 up, in the order first asked (stable within a run).
using System.Collections.Generic;

namespace UnityEngine;

public struct LayerMask
{
    static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "UI", 5 } };

    public static int NameToLayer(string layerName)
    {
        int layer;
        if (!layers.TryGetValue(layerName, out layer)) layers[layerName] = layer = layers.Count + 6;
        return layer;
    }
}
