// Stand-in for the Unity engine's UnityEngine.Events.UnityEvent and UnityAction.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

public delegate void UnityAction();

[Serializable]
public class UnityEvent
{
    /// <summary>
    /// Holds only listeners added in code; Unity's UnityEvent also invokes persistent listeners set
    /// in the inspector.
    /// </summary>
    private List<UnityAction> _calls = new List<UnityAction>();

    public void AddListener(UnityAction call) { _calls.Add(call); }

    public void RemoveAllListeners() { _calls.Clear(); }

    public void Invoke()
    {
        foreach (UnityAction call in _calls.ToArray()) call();
    }
}
