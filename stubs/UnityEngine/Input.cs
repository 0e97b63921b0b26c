// Stand-in for the Unity engine's UnityEngine.Input: the host or a test sets keys, virtual axes and
// buttons for the next frame (Set*); a key is down for that one frame, axes and buttons hold.
using System.Collections.Generic;

namespace UnityEngine;

public static class Input
{
    static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    static readonly HashSet<string> buttons = new HashSet<string>();

    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
    public static bool GetButton(string buttonName) => buttons.Contains(buttonName);

    public static void SetKeyDown(KeyCode key) => pending.Add(key);
    public static void SetAxis(string axisName, float value) => axes[axisName] = value;

    public static void SetButton(string buttonName, bool pressed)
    {
        if (pressed) buttons.Add(buttonName);
        else buttons.Remove(buttonName);
    }

    internal static void BeginFrame()
    {
        down.UnionWith(pending);
        pending.Clear();
    }

    internal static void EndFrame() => down.Clear();

    internal static void Reset()
    {
        pending.Clear();
        down.Clear();
        axes.Clear();
        buttons.Clear();
    }
}
