// Stand-in for the Unity engine's UnityEngine.UI.Text (the host's `show` prints it).
namespace UnityEngine.UI;

public class Text : Graphic
{
    public string text { get; set; } = "";
    public Font font { get; set; }
}
