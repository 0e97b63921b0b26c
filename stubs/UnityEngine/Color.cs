// Stand-in for the Unity engine's UnityEngine.Color.
using System;

namespace UnityEngine;

[Serializable]
public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static Color white => new Color(1f, 1f, 1f, 1f);

}
