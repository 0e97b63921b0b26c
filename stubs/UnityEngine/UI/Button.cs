// Stand-in for the Unity engine's UnityEngine.UI.Selectable and Button (the host's `tap` clicks it).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI;

public class Selectable : MonoBehaviour
{
    public bool interactable { get; set; } = true;

    public bool IsInteractable() => interactable;
}

public class Button : Selectable
{
    public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

    [Serializable]
    public class ButtonClickedEvent : UnityEvent
    {
    }
}
