// Stand-in for the Unity engine's UnityEngine.UI.Image (the host's `show` prints its sprite's name).
namespace UnityEngine.UI;

public class Image : Graphic
{
    public Sprite sprite { get; set; }

    public void SetNativeSize()
    {
        if (sprite != null) rectTransform.sizeDelta = sprite.rect.size;
    }
}
