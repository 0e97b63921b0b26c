// Stand-in for the Unity engine's UnityEngine.Rect.
using System;

namespace UnityEngine;

[Serializable]
public struct Rect
{
    public float width, height;

    public Rect(float width, float height) { this.width = width; this.height = height; }

    public Vector2 size => new Vector2(width, height);
}
