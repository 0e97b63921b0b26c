// Stand-in for the Unity engine's UnityEngine.PlayerPrefs, kept in prefs.json beside the save
// (Application.persistentDataPath); every change is written at once.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public static class PlayerPrefs
{
    static Dictionary<string, int> ints;

    static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");
    static Dictionary<string, int> Ints => ints ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();

    internal static void Forget() => ints = null;

    public static int GetInt(string key, int defaultValue = 0) => Ints.TryGetValue(key, out int v) ? v : defaultValue;

    public static void SetInt(string key, int value)
    {
        Ints[key] = value;
        Save();
    }

    public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Ints));
}
