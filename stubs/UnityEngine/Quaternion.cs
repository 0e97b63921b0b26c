// Stand-in for the Unity engine's UnityEngine.Quaternion (rotations are carried, not computed).
using System;

namespace UnityEngine;

[Serializable]
public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);
}
