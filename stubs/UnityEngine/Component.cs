// Stand-in for the Unity engine's UnityEngine.Component and UnityEngine.Behaviour.
using System;

namespace UnityEngine;

public class Component : Object
{
    [NonSerialized] internal GameObject go;

    public GameObject gameObject => go;
    public Transform transform => go.transform;
    public override string name => go.name;

    public bool CompareTag(string t) => go.tag == t;
    public T GetComponent<T>() => go.GetComponent<T>();
    public T[] GetComponents<T>() => go.GetComponents<T>();
    public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
}

public class Behaviour : Component
{
    private bool _enabled = true;

    /// <summary>
    /// Here this is read-only and always true, unlike Unity, where it can be set.
    /// </summary>
    public bool enabled => _enabled;

    public bool isActiveAndEnabled => _enabled && go.activeInHierarchy;
}
