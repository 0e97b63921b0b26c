// Stand-in for the Unity engine's plain asset types: Sprite, AudioClip, Font, TextAsset. Art and sound
// are not shipped, so these are blank placeholders that carry their name (see Resources.cs).
namespace UnityEngine;

public class Sprite : Object
{
    public Rect rect = new Rect(100f, 100f);
}

public class AudioClip : Object
{
}

public class Font : Object
{
}

public class TextAsset : Object
{
    public TextAsset(string text) { this.text = text; }

    public string text { get; private set; }
}
