/*
 * Menu navigation. Start hides every listed screen except firstScreen and enters that one. A
 * forward transition pushes the current screen on a stack, and a back transition pops it. Entering
 * a screen deactivates the old one, activates the new one, calls WillEnterMenu at once and calls
 * DidEnterMenu a frame later through a coroutine. Popups are looked up by type and handed to the
 * PopupManager singleton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Switches between its screens with a back stack, and shows its popups through the PopupManager.
/// </summary>
public class MenuHandler : MonoBehaviour
{
    public MenuScreenBase[] screens;
    public Popup[] popups;
    public MenuScreenBase firstScreen;

    private MenuScreenBase _currentScreen;
    private Stack<MenuScreenBase> _previousScreens = new Stack<MenuScreenBase>();

    void Start()
    {
        foreach (MenuScreenBase screen in screens)
        {
            if (screen != firstScreen)
                screen.gameObject.SetActive(false);
        }
        if (firstScreen != null)
            EnterScreen(firstScreen);
    }

    public void TransitionToNextScreen(Utils.Menus menu)
    {
        foreach (MenuScreenBase screen in screens)
        {
            if (screen.menuType == menu)
            {
                // Only a matching screen causes a push. An unknown menu type leaves both the stack
                // and the current screen unchanged.
                _previousScreens.Push(_currentScreen);
                EnterScreen(screen);
                return;
            }
        }
    }

    public void TransitionToPreviousScreen()
    {
        // With an empty stack the back request does nothing.
        if (_previousScreens.Count > 0)
            EnterScreen(_previousScreens.Pop());
    }

    public Popup GetPopup(Utils.Popups popupType)
    {
        foreach (Popup popup in popups)
        {
            if (popup.popupType == popupType)
                return popup;
        }
        // Null when no listed popup has this type.
        return null;
    }

    public void ShowPopup(Popup popup, bool useFade = true)
    {
        PopupManager popupManager = SingletonBase<PopupManager>.Instance;
        // PopupManager must know which object to show before ShowPopup runs.
        popupManager.popupObject = popup.gameObject;
        popupManager.ShowPopup(useFade, popup.popupType);
    }

    private void EnterScreen(MenuScreenBase screen)
    {
        if (_currentScreen != null)
            _currentScreen.gameObject.SetActive(false);
        _currentScreen = screen;
        screen.gameObject.SetActive(true);
        screen.WillEnterMenu();
        StartCoroutine(DidEnterRoutine(screen));
    }

    IEnumerator DidEnterRoutine(MenuScreenBase screen)
    {
        // Waiting one frame lets the newly activated screen run its Start before DidEnterMenu is
        // called.
        yield return null;
        screen.DidEnterMenu();
    }
}
