// Stand-in for the Unity engine's UnityEngine.Resources: loads the files under the repo's Resources/
// folder (beside Game.csproj, found from the current directory, the app's folder or this source
// file's), each once per path and type until EngineHost.Reset.
// - Prefab, <path>.json, for Load(path) / Load<GameObject>(path) (Load<SomeComponent> gives that
//   component of the root); not in the scene until Instantiate clones it. Only "name" is required:
//   {"name":"X","layer":"Cars","tag":"Player","active":true,"position":[x,y,z],
//    "components":[{"type":"Full.TypeName","fields":{"id":3,"body":"#Body","icon":"car_3"}}],
//    "children":[ ...objects of the same shape... ]}
//   "layer" is a layer name or number, "position" the local position; a UnityEngine.RectTransform
//   component sets the object's own transform. Fields (private and inherited too) are read by
//   JsonUtility's rules, and a GameObject or component field holds "#" + a path from the prefab root
//   ("#" is the root, "#Body/Helmet" a grandchild) or, without "#", another prefab's Resources path.
// - Data asset, <path>.json, for Load<T> of a ScriptableObject or a plain class: its fields, read by
//   JsonUtility (an engine object field such as a Sprite holds its Resources path).
// - Text, <path>.txt (or .json), for Load<TextAsset>.
// - Sprite, AudioClip, Font or another engine object: a blank placeholder named after the path's last
//   part. A missing prefab, data asset or text gives null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine;

public static class Resources
{
    static readonly Dictionary<string, object> cache = new Dictionary<string, object>();
    static string folder;

    public static Object Load(string path) => Load<GameObject>(path);

    public static T Load<T>(string path) => (T)LoadAny(path, typeof(T));

    internal static void Forget() => cache.Clear();

    internal static object LoadAny(string path, Type type)
    {
        if (type == typeof(Object)) type = typeof(GameObject);
        string key = type.FullName + "|" + path;
        if (cache.TryGetValue(key, out object asset)) return asset;
        string json = Read(path + ".json"), last = path.Substring(path.LastIndexOf('/') + 1);
        if (typeof(Component).IsAssignableFrom(type)) asset = (LoadAny(path, typeof(GameObject)) as GameObject)?.GetComponent(type);
        else if (type == typeof(GameObject)) return json == null ? null : Prefab(json, key);
        else if (type == typeof(TextAsset)) asset = (Read(path + ".txt") ?? json) is string text ? new TextAsset(text) { name = last } : null;
        else if (typeof(ScriptableObject).IsAssignableFrom(type) && json != null)
        {
            ScriptableObject so = ScriptableObject.CreateInstance(type);
            so.name = last;
            JsonUtility.FromJsonOverwrite(json, so);
            asset = so;
        }
        else if (typeof(Object).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type))
        {
            asset = Activator.CreateInstance(type, true);
            ((Object)asset).name = last;
        }
        else if (json != null) asset = JsonUtility.FromJson(json, type);
        return cache[key] = asset;
    }

    static GameObject Prefab(string json, string key)
    {
        var fields = new List<(Component, JsonElement)>();
        GameObject root, outer = JsonUtility.prefabRoot;
        using (EngineHost.Prefabs()) root = Build(JsonDocument.Parse(json, JsonUtility.documentOptions).RootElement, fields);
        cache[key] = root;
        JsonUtility.prefabRoot = root;
        try
        {
            foreach (var (c, f) in fields) foreach (JsonProperty p in f.EnumerateObject()) JsonUtility.SetField(c, p.Name, p.Value, true);
        }
        finally
        {
            JsonUtility.prefabRoot = outer;
        }
        return root;
    }

    static GameObject Build(JsonElement e, List<(Component, JsonElement)> fields)
    {
        var go = new GameObject(e.GetProperty("name").GetString());
        if (e.TryGetProperty("tag", out JsonElement v) && v.GetString() != "") go.tag = v.GetString();
        if (e.TryGetProperty("layer", out v)) go.layer = v.ValueKind == JsonValueKind.Number ? v.GetInt32() : LayerMask.NameToLayer(v.GetString());
        if (e.TryGetProperty("active", out v)) go.activeSelfRaw = v.GetBoolean();
        if (e.TryGetProperty("position", out v))
        {
            float[] p = v.Deserialize<float[]>();
            go.transform.localPosition = new Vector3(p[0], p[1], p.Length > 2 ? p[2] : 0f);
        }
        if (e.TryGetProperty("components", out v))
        {
            foreach (JsonElement c in v.EnumerateArray())
            {
                Type type = FindType(c.GetProperty("type").GetString());
                Component comp = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
                if (c.TryGetProperty("fields", out JsonElement f)) fields.Add((comp, f));
            }
        }
        if (e.TryGetProperty("children", out v)) foreach (JsonElement c in v.EnumerateArray()) go.transform.Attach(Build(c, fields).transform);
        return go;
    }

    static Type FindType(string name)
    {
        foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()) if (assembly.GetType(name) is Type t) return t;
        throw new TypeLoadException("Resources: no type " + name);
    }

    static string Read(string relative)
    {
        folder ??= Path.Combine(Root(Directory.GetCurrentDirectory()) ?? Root(AppContext.BaseDirectory) ?? Root(SourceFile()) ?? ".", "Resources");
        string file = Path.Combine(folder, relative);
        return File.Exists(file) ? File.ReadAllText(file) : null;
    }

    static string SourceFile([CallerFilePath] string path = "") => Path.GetDirectoryName(path);

    static string Root(string dir)
    {
        for (var d = new DirectoryInfo(dir); d != null; d = d.Parent) if (File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return d.FullName;
        return null;
    }
}
