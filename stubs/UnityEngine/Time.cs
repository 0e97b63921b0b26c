// Stand-in for the Unity engine's UnityEngine.Time: each frame advances simulated time by a fixed step
// (so runs repeat exactly); only realtimeSinceStartup reads the real clock.
using System.Diagnostics;

namespace UnityEngine;

public static class Time
{
    static readonly Stopwatch clock = Stopwatch.StartNew();
    internal static double timeD, unscaledTimeD;

    public static float timeScale { get; set; } = 1f;
    public static float deltaTime { get; private set; } = EngineHost.FrameTime;
    public static float unscaledDeltaTime => EngineHost.FrameTime;
    public static int frameCount { get; private set; }
    public static float time => (float)timeD;
    public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;

    internal static void Advance()
    {
        frameCount++;
        deltaTime = EngineHost.FrameTime * timeScale;
        timeD += deltaTime;
        unscaledTimeD += EngineHost.FrameTime;
    }

    internal static void Reset()
    {
        timeD = unscaledTimeD = frameCount = 0;
        timeScale = 1f;
        deltaTime = EngineHost.FrameTime;
    }
}
