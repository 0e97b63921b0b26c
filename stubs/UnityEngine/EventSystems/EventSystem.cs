// Stand-in for the Unity engine's UnityEngine.EventSystems.EventSystem (input events come from the host).
namespace UnityEngine.EventSystems;

public class EventSystem : MonoBehaviour
{
}
