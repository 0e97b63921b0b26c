using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of buttons of which one at a time shows as selected.
/// </summary>
public class RadioButtonController : MonoBehaviour
{
    public Image[] buttons;
    public Sprite onSprite;
    public Sprite offSprite;

    public void ToggleRadioButton(int index)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].sprite = i == index ? onSprite : offSprite;
        }
    }
}
