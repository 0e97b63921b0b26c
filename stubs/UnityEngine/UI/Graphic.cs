// Stand-in for the Unity engine's UnityEngine.UI.Graphic (base of Text and Image): colour and activity.
namespace UnityEngine.UI;

public class Graphic : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
    public RectTransform rectTransform => (RectTransform)transform;

    public bool IsActive() => isActiveAndEnabled;
}
