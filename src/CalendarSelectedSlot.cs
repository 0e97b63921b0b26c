using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marker laid over the selected day of a calendar, showing its number and whether its daily
/// mission is completed or a special day.
/// </summary>
public class CalendarSelectedSlot : MonoBehaviour
{
    public Text         dayText;
    public Image        background;
    public Sprite       normalSprite;
    public Sprite       specialSprite;
    public GameObject   completedIcon;

    public void UpdatePosition(Vector3 position, int day, bool completed, bool special)
    {
        transform.position = position;
        dayText.text = day.ToString();
        background.sprite = special ? specialSprite : normalSprite;
        completedIcon.SetActive(completed);
    }
}
