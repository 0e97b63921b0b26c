using UnityEngine;

/// <summary>
/// Plain component that GameobjectTest adds to each GameObject it builds in code.
/// </summary>
public class GameObjectComponentToAdd : MonoBehaviour
{
}
