// Stand-in for the Unity engine's UnityEngine.Object: names, Instantiate (clones a hierarchy and
// remaps inner references), Destroy at the end of the frame, FindObjectOfType, and "destroyed == null".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    [NonSerialized] internal bool destroyed;
    [NonSerialized] private string _name;

    public virtual string name { get => _name; set => _name = value; }

    public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    /// <summary>
    /// This is plain reference equality, so a destroyed object is not equal to null here. Unity's
    /// Equals treats a destroyed object as null, as == does.
    /// </summary>
    public override bool Equals(object o) => base.Equals(o);
    public override int GetHashCode() => base.GetHashCode();
    public override string ToString() => name + " (" + GetType().FullName + ")";
    internal static bool Dead(Object o) => o is null || o.destroyed;

    public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, null);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, position);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, position);

    public static void Destroy(Object obj, float t = 0f)
    {
        // This queues any live object, a Transform too. Unity refuses to destroy a Transform
        // component and logs an error instead.
        if (!Dead(obj)) Engine.timedDestroys.Add((obj, Time.timeD + t));
    }

    public static T FindObjectOfType<T>() where T : Object
    {
        foreach (Object o in Engine.Find(typeof(T), false)) return (T)o;
        return null;
    }

    public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
    {
        var list = new List<T>();
        foreach (Object o in Engine.Find(typeof(T), includeInactive)) list.Add((T)o);
        return list.ToArray();
    }

    static Object Clone(Object original, Transform parent, Vector3? position)
    {
        if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
        var comp = original as Component;
        var src = comp is null ? original as GameObject : comp.gameObject;
        if (src is null)
        {
            // A non-scene object such as an asset is copied shallowly, so its lists and nested
            // objects stay shared. Unity copies its serialized data.
            var copy = (Object)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        GameObject root = CopyTree(src, map);
        foreach (var pair in new List<KeyValuePair<object, object>>(map))
        {
            if (pair.Key is Component) CopyFields(pair.Key, pair.Value, typeof(Object), map);
        }
        root.name = src.name + "(Clone)";
        if (!(parent is null)) root.transform.SetParent(parent, false);
        if (position.HasValue) root.transform.position = position.Value;
        Engine.Register(root);
        return comp is null ? root : (Object)map[comp];
    }

    static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
    {
        var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer, activeSelfRaw = src.activeSelf };
        map[src] = go;
        map[src.transform] = go.transform;
        for (int i = 1; i < src.components.Count; i++)
        {
            var c = (Component)Activator.CreateInstance(src.components[i].GetType(), true);
            c.go = go;
            go.components.Add(c);
            map[src.components[i]] = c;
        }
        foreach (Transform child in src.transform) go.transform.Attach(CopyTree(child.gameObject, map).transform);
        return go;
    }

    static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

    // Copies the fields the engine would serialize (all but [NonSerialized]), remapping references.
    static void CopyFields(object from, object to, Type stop, Dictionary<object, object> map)
    {
        for (Type t = from.GetType(); t != stop && t != null; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Private fields without [SerializeField] are copied too. Unity's Instantiate
                // copies only serialized fields and leaves those at their defaults.
                if (!f.IsNotSerialized) f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }
    }

    static object Remap(object v, Dictionary<object, object> map)
    {
        if (v == null || v is string || v.GetType().IsValueType || v is Delegate) return v;
        if (map.TryGetValue(v, out object mapped)) return mapped;
        Type t = v.GetType();
        if (v is Array a)
        {
            var b = (Array)a.Clone();
            for (int i = 0; i < b.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
            return b;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            var list = (IList)Activator.CreateInstance(t);
            foreach (object item in (IList)v) list.Add(Remap(item, map));
            return list;
        }
        if (v is Object || !t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(object).Assembly) return v;
        object copy = memberwiseClone.Invoke(v, null);
        CopyFields(v, copy, typeof(object), map);
        return copy;
    }
}
