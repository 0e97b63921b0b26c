// Stand-in for the Unity engine's UnityEngine.SystemInfo (one fixed device).
namespace UnityEngine;

public static class SystemInfo
{
    public static string deviceUniqueIdentifier => "stand-in-device-0001";
}
