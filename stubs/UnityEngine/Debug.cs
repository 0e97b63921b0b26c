// Stand-in for the Unity engine's UnityEngine.Debug: every log line goes to standard output.
using System;

namespace UnityEngine;

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message ?? "Null");
    public static void LogError(object message) => Log("Error: " + message);
    public static void LogException(Exception exception) => Log("Exception: " + exception.GetType().Name + ": " + exception.Message);
}
