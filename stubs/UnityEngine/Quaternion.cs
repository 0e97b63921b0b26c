// Stand-in for the Unity engine's UnityEngine.Quaternion: only identity, which Instantiate is given
// and ignores (objects have no rotation here).
using System;

namespace UnityEngine;

[Serializable]
public struct Quaternion
{
    public static Quaternion identity => new Quaternion();
}
