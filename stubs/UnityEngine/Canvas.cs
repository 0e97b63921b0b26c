// Stand-in for the Unity engine's UnityEngine.Canvas (draw order only).
namespace UnityEngine;

public class Canvas : Behaviour
{
    public int sortingOrder;
}
