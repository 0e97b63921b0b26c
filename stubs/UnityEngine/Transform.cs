// Stand-in for the Unity engine's UnityEngine.Transform and RectTransform: hierarchy and positions
// (a position is the parent's position plus the local one; no rotation or scale maths).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    [NonSerialized] internal Transform parentRaw;
    [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

    public Vector3 localPosition;
    public Vector3 localScale = Vector3.one;

    public Transform parent { get => parentRaw; set => SetParent(value, true); }
    public int childCount => children.Count;

    public Vector3 position
    {
        get => parentRaw is null ? localPosition : parentRaw.position + localPosition;
        set => localPosition = parentRaw is null ? value : value - parentRaw.position;
    }

    public void SetParent(Transform p, bool worldPositionStays = true)
    {
        if (ReferenceEquals(p, parentRaw)) return;
        Vector3 world = position;
        bool was = gameObject.activeInHierarchy;
        parentRaw?.children.Remove(this);
        parentRaw = null;
        p?.Attach(this);
        if (worldPositionStays) position = world;
        Engine.ActiveChanged(gameObject, was);
    }

    internal void Attach(Transform child)
    {
        child.parentRaw = this;
        children.Add(child);
    }

    public Transform GetChild(int index) => children[index];
    public Transform FindChild(string n) => Find(n);

    // A child by name, or a descendant by path ("Body/Helmet"), active or not.
    public Transform Find(string n)
    {
        Transform t = this;
        foreach (string part in n.Split('/')) if ((t = t.children.Find(c => c.name == part)) is null) return null;
        return t;
    }

    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta = new Vector2(100f, 100f);

    public Rect rect => new Rect(sizeDelta.x, sizeDelta.y);
}
