// Stand-in for the Unity engine's UnityEngine.Application: the save folder is $GAME_DATA_PATH, else
// ./save under the current directory (created when asked for).
using System;
using System.IO;

namespace UnityEngine;

public static class Application
{
    public static string persistentDataPath
    {
        get
        {
            string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
            if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "save");
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
