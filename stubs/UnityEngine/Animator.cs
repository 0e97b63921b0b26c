// Stand-in for the Unity engine's UnityEngine.Animator: keeps its parameters (GetBool reads them back);
// no clips play, so the current state is the one last given to Play (none at first).
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Animator : Behaviour
{
    [NonSerialized] Dictionary<int, bool> parameters;
    [NonSerialized] string state;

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
    public bool GetBool(string name) => Parameters.TryGetValue(StringToHash(name), out bool v) && v;
    public void Play(string stateName) => state = stateName;
    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
}

public struct AnimatorStateInfo
{
    readonly string state;

    internal AnimatorStateInfo(string state) => this.state = state;

    public bool IsName(string name) => state != null && state == name;
}
