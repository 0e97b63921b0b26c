// Stand-in for the Unity engine's 2D physics queries: a Collider2D is hit when its object's position
// lies in the shape and its layer is in the mask (collider shapes are not modelled).
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Collider2D : Behaviour
{
}

public static class Physics2D
{
    public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = ~4) => Overlap(p => (p - point).sqrMagnitude <= radius * radius, layerMask);

    public static Collider2D[] OverlapAreaAll(Vector2 a, Vector2 b, int layerMask = ~4) => Overlap(p => Between(p.x, a.x, b.x) && Between(p.y, a.y, b.y), layerMask);

    static bool Between(float v, float a, float b) => v >= Math.Min(a, b) && v <= Math.Max(a, b);

    static Collider2D[] Overlap(Func<Vector2, bool> inside, int layerMask)
    {
        var hits = new List<Collider2D>();
        foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
        {
            if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && inside(c.transform.position)) hits.Add(c);
        }
        return hits.ToArray();
    }
}
