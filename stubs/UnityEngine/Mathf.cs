// Stand-in for the Unity engine's UnityEngine.Mathf.
using System;

namespace UnityEngine;

public static class Mathf
{
    public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
    public static float Clamp01(float v) => Clamp(v, 0f, 1f);
    public static float Min(float a, float b) => Math.Min(a, b);
    public static int Min(int a, int b) => Math.Min(a, b);
    public static float Max(float a, float b) => Math.Max(a, b);
    public static int Max(int a, int b) => Math.Max(a, b);
    public static float Pow(float f, float p) => (float)Math.Pow(f, p);
    public static int RoundToInt(float f) => (int)Math.Round(f);

    // Smooth value noise in [0, 1]: the same inputs give the same output, as with the engine's.
    public static float PerlinNoise(float x, float y)
    {
        // The same inputs give values that differ from Unity's gradient Perlin noise; only the
        // determinism matches.
        int xi = (int)Math.Floor(x), yi = (int)Math.Floor(y);
        float fx = Smooth(x - xi), fy = Smooth(y - yi);
        float top = Hash(xi, yi) + (Hash(xi + 1, yi) - Hash(xi, yi)) * fx;
        float bottom = Hash(xi, yi + 1) + (Hash(xi + 1, yi + 1) - Hash(xi, yi + 1)) * fx;
        return top + (bottom - top) * fy;
    }

    static float Smooth(float t) => t * t * (3 - 2 * t);

    static float Hash(int x, int y)
    {
        uint h = (uint)(x * 374761393 + y * 668265263);
        h = (h ^ (h >> 13)) * 1274126177;
        return (h ^ (h >> 16)) / (float)uint.MaxValue;
    }
}
