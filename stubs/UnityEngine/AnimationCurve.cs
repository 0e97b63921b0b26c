// Stand-in for the Unity engine's UnityEngine.AnimationCurve and Keyframe: evaluates linearly between
// its keys (in time order), clamped to the first and last key.
using System;

namespace UnityEngine;

[Serializable]
public class AnimationCurve
{
    public Keyframe[] keys = new Keyframe[0];

    public AnimationCurve(params Keyframe[] keys) => this.keys = keys;

    public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) => new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));

    public float Evaluate(float time)
    {
        if (keys.Length == 0) return 0f;
        if (time <= keys[0].time) return keys[0].value;
        for (int i = 1; i < keys.Length; i++)
        {
            Keyframe a = keys[i - 1], b = keys[i];
            if (time <= b.time) return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
        }
        return keys[keys.Length - 1].value;
    }
}

[Serializable]
public struct Keyframe
{
    public float time, value;

    public Keyframe(float time, float value) { this.time = time; this.value = value; }
}
