// Stand-in for the Unity engine's UnityEngine.JsonUtility, handing on to System.Text.Json with the
// engine's rules: fields only (public ones and [SerializeField] private ones, not [NonSerialized]).
// Enums are read by name or number and written by name. A field holding an engine object (Sprite,
// GameObject, a component ...) holds its Resources path (in a prefab, "#path" from the prefab root)
// and is written as its name.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine;

public static class JsonUtility
{
    const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    internal static GameObject prefabRoot;
    internal static readonly JsonDocumentOptions documentOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
    /// <summary>
    /// The string enum converter writes enums by name. Unity's JsonUtility writes enums as their
    /// integer values.
    /// </summary>
    static readonly JsonSerializerOptions options = new JsonSerializerOptions
    {
        IncludeFields = true,
        AllowTrailingCommas = true,
        ReadCommentHandling = JsonCommentHandling.Skip,
        Converters = { new JsonStringEnumConverter(), new References() },
        TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { EngineFields } },
    };

    public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);

    public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

    public static object FromJson(string json, Type type) => JsonSerializer.Deserialize(json, type, options);

    public static void FromJsonOverwrite(string json, object objectToOverwrite)
    {
        using JsonDocument doc = JsonDocument.Parse(json, documentOptions);
        foreach (JsonProperty p in doc.RootElement.EnumerateObject()) SetField(objectToOverwrite, p.Name, p.Value, false);
    }

    // Sets the named field from JSON; with anyField also a private one or a settable property.
    internal static void SetField(object target, string name, JsonElement value, bool anyField)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, Declared);
            PropertyInfo p = anyField && f == null ? t.GetProperty(name, Declared) : null;
            if (f != null && (anyField || Serialized(f))) f.SetValue(target, value.Deserialize(f.FieldType, options));
            else if (p != null && p.CanWrite) p.SetValue(target, value.Deserialize(p.PropertyType, options));
            else continue;
            return;
        }
        if (anyField) throw new MissingFieldException(target.GetType().FullName, name);
    }

    static bool Serialized(FieldInfo f) => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

    /// <summary>
    /// This keeps the serialized fields of any class, with or without [Serializable]. Unity's
    /// JsonUtility skips a nested field whose class lacks that attribute.
    /// </summary>
    static void EngineFields(JsonTypeInfo info)
    {
        if (info.Kind != JsonTypeInfoKind.Object) return;
        for (int i = info.Properties.Count - 1; i >= 0; i--)
        {
            if (!(info.Properties[i].AttributeProvider is FieldInfo f && Serialized(f))) info.Properties.RemoveAt(i);
        }
        for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(Declared))
            {
                if (f.IsPublic || !Serialized(f)) continue;
                JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = f.GetValue;
                p.Set = f.SetValue;
                info.Properties.Add(p);
            }
        }
    }

    static object Resolve(string path, Type type)
    {
        if (!path.StartsWith("#") || prefabRoot is null) return Resources.LoadAny(path, type);
        Transform t = path.Length == 1 ? prefabRoot.transform : prefabRoot.transform.Find(path.Substring(1));
        if (t is null) throw new ArgumentException("no object " + path + " in prefab " + prefabRoot.name);
        return typeof(Component).IsAssignableFrom(type) ? t.gameObject.GetComponent(type) : t.gameObject;
    }

    sealed class References : JsonConverterFactory
    {
        public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);

        public override JsonConverter CreateConverter(Type t, JsonSerializerOptions o) => (JsonConverter)Activator.CreateInstance(typeof(Reference<>).MakeGenericType(t));
    }

    sealed class Reference<T> : JsonConverter<T> where T : Object
    {
        public override T Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions o) => reader.TokenType == JsonTokenType.Null ? null : (T)Resolve(reader.GetString(), type);

        /// <summary>
        /// An engine object is written as its name. Unity's JsonUtility writes such a reference as
        /// an instance ID.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions o)
        {
            if (value == null) writer.WriteNullValue();
            else writer.WriteStringValue(value.name);
        }
    }
}
