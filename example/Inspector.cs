using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Sets the values the Unity inspector would hold: fields and properties of any visibility, inherited
/// ones included. Arrays and lists are converted to the member's element type.
/// </summary>
public static class Inspector
{
    public static void Set(object target, string field, object value)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, flags);
            if (f != null)
            {
                f.SetValue(target, Convert(value, f.FieldType));
                return;
            }
            PropertyInfo p = t.GetProperty(field, flags);
            if (p != null && p.CanWrite)
            {
                p.SetValue(target, Convert(value, p.PropertyType));
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>
    /// Adds a component with its inspector values (name, value, name, value ...) set before its
    /// Awake and OnEnable run, as a scene load does. Meant for a newly made object.
    /// </summary>
    public static T Add<T>(GameObject go, params object[] fieldsAndValues) where T : Component
    {
        bool active = go.activeSelf;
        go.SetActive(false);
        T component = go.AddComponent<T>();
        for (int i = 0; i + 1 < fieldsAndValues.Length; i += 2)
        {
            Set(component, (string)fieldsAndValues[i], fieldsAndValues[i + 1]);
        }
        go.SetActive(active);
        return component;
    }

    static object Convert(object value, Type type)
    {
        if (!(value is IEnumerable items) || value is string || type.IsInstanceOfType(value))
        {
            return value;
        }
        Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
        var list = (IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(element));
        foreach (object item in items)
        {
            list.Add(item);
        }
        if (!type.IsArray)
        {
            return list;
        }
        Array array = Array.CreateInstance(element, list.Count);
        list.CopyTo(array, 0);
        return array;
    }
}
