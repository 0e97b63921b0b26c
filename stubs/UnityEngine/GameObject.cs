// Stand-in for the Unity engine's UnityEngine.GameObject: name, tag, layer, active state, components.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public sealed class GameObject : Object
{
    [NonSerialized] internal readonly List<Component> components = new List<Component>();
    [NonSerialized] internal bool inScene;
    [NonSerialized] internal bool activeSelfRaw = true;

    public string tag { get; set; } = "Untagged";
    public int layer { get; set; }

    public GameObject() : this("New Game Object") { }

    public GameObject(string name) : this(name, Engine.prefabDepth == 0)
    {
        if (inScene) Engine.objects.Add(this);
    }

    internal GameObject(string name, bool inScene)
    {
        this.name = name;
        this.inScene = inScene;
        // Every object gets a RectTransform here. In Unity a plain GameObject gets a Transform,
        // and only UI objects get a RectTransform.
        components.Add(new RectTransform { go = this });
    }

    public GameObject gameObject => this;
    public Transform transform => (Transform)components[0];
    public bool activeSelf => activeSelfRaw;
    public bool activeInHierarchy => inScene && activeSelfRaw && !destroyed && (transform.parentRaw is null || transform.parentRaw.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        if (activeSelfRaw == value) return;
        bool was = activeInHierarchy;
        activeSelfRaw = value;
        Engine.ActiveChanged(this, was);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        var c = (Component)Activator.CreateInstance(type, true);
        c.go = this;
        components.Add(c);
        if (inScene) Engine.Added(c);
        return c;
    }

    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
    public Component GetComponent(Type type) => components.Find(c => !c.destroyed && type.IsInstanceOfType(c));
    public T[] GetComponents<T>() => Collect<T>(false, true);
    public T GetComponentInChildren<T>() { T[] all = Collect<T>(false, false); return all.Length > 0 ? all[0] : default; }
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Collect<T>(includeInactive, false);

    T[] Collect<T>(bool includeInactive, bool selfOnly, List<T> list = null)
    {
        list ??= new List<T>();
        if (!selfOnly && !includeInactive && !activeInHierarchy) return list.ToArray();
        foreach (Component c in components) if (!c.destroyed && c is T t) list.Add(t);
        if (!selfOnly) foreach (Transform child in transform.children) child.gameObject.Collect(includeInactive, false, list);
        return list.ToArray();
    }

    public T GetComponentInParent<T>()
    {
        for (Transform t = transform; !(t is null); t = t.parentRaw)
        {
            T found = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent<T>() : default;
            if (found != null) return found;
        }
        return default;
    }

    // An active object by name, or by path ("Canvas/Panel/Text").
    public static GameObject Find(string name)
    {
        string[] parts = name.TrimStart('/').Split('/', 2);
        foreach (GameObject go in Engine.objects)
        {
            if (go.name != parts[0] || !go.activeInHierarchy) continue;
            GameObject found = parts.Length == 1 ? go : go.transform.Find(parts[1])?.gameObject;
            if (!(found is null) && found.activeInHierarchy) return found;
        }
        return null;
    }

    /// <summary>
    /// A tag that no object carries gives null here, whether or not the tag is defined. Unity
    /// throws for a tag that is not defined in the project.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(go => go.tag == tag && go.activeInHierarchy);
}
