// Stand-in for the Unity engine's UnityEngine.KeyCode (the keys the scripts press, same numbers as the engine).
namespace UnityEngine;

public enum KeyCode
{
    J = 106,
    K = 107,
}
