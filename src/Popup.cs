/*
 * Fills a popup's title, message, image and two buttons from the arguments of Init, and hides it
 * through the PopupManager, either when Hide is called or after a delay. The delay runs as a
 * coroutine on the PopupManager, so deactivating this popup's object does not stop it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message popup with an image and two buttons, shown and hidden through the PopupManager.
/// </summary>
public class Popup : MonoBehaviour
{
    public delegate void BtnDelegate();

    public Utils.Popups popupType;
    public Text titleText;
    public Text messageText;
    public Image image;
    public Button firstButton;
    public Button secondButton;

    /// <summary>
    /// A null callback hides its button; with autoHideSeconds above 0 the popup hides itself.
    /// </summary>
    public void Init(string title, string message, string extraMessage, string firstButtonLabel, string secondButtonLabel, Sprite sprite, Vector2 imageScale, BtnDelegate firstCallback, BtnDelegate secondCallback, float autoHideSeconds)
    {
        titleText.text = title;
        // The extra text goes on its own line only when it has text: message "A" with extra "B"
        // gives "A\nB", while a null or empty extra gives just "A".
        messageText.text = string.IsNullOrEmpty(extraMessage) ? message : message + "\n" + extraMessage;
        // A null sprite hides the whole image object, not just its picture.
        image.gameObject.SetActive(sprite != null);
        image.sprite = sprite;
        image.transform.localScale = new Vector3(imageScale.x, imageScale.y, 1f);
        SetButton(firstButton, firstButtonLabel, firstCallback);
        SetButton(secondButton, secondButtonLabel, secondCallback);
        if (autoHideSeconds > 0)
            SingletonBase<PopupManager>.Instance.StartCoroutine(HideRoutine(autoHideSeconds));
    }

    public void Hide()
    {
        SingletonBase<PopupManager>.Instance.HidePopup();
    }

    private void SetButton(Button button, string label, BtnDelegate callback)
    {
        // Clears listeners left by an earlier Init so that a reused popup does not also run old
        // callbacks.
        button.onClick.RemoveAllListeners();
        button.gameObject.SetActive(callback != null);
        if (callback != null)
            button.onClick.AddListener(() => callback());
        // A null or empty label keeps whatever text the button already shows.
        if (!string.IsNullOrEmpty(label))
            button.GetComponentInChildren<Text>().text = label;
    }

    IEnumerator HideRoutine(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Hide();
    }
}
