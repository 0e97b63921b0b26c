// Stand-in for the Unity engine's UnityEngine.Animator: keeps its parameters; no clips play, so no
// state is ever the current one.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Animator : Behaviour
{
    [NonSerialized] Dictionary<int, bool> parameters;

    Dictionary<int, bool> Parameters => parameters ??= new Dictionary<int, bool>();

    public static int StringToHash(string name)
    {
        uint h = 2166136261;
        foreach (char c in name) h = (h ^ c) * 16777619;
        return (int)h;
    }

    public void SetBool(string name, bool value) => Parameters[StringToHash(name)] = value;
    public void SetBool(int id, bool value) => Parameters[id] = value;
    public void SetTrigger(int id) => Parameters[id] = true;
    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
}

public struct AnimatorStateInfo
{
    public bool IsName(string name) => false;
}
