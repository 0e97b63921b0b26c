/*
 * Checks the popup manager's show and hide animations, with and without the fading background, and
 * that calls made during an animation are ignored.
 */
using UnityEngine;
using Xunit;

public class PopupTests
{
    private static PopupManager Manager()
    {
        TestSupport.Reset();
        PopupScene.Build();
        // A short run lets the scene start up before PopupManager.Instance is read.
        EngineHost.Run(0.1f);
        return PopupManager.Instance;
    }

    [Fact]
    public void FadeShowThenHideEndsInactiveKeepingColour()
    {
        PopupManager manager = Manager();
        // The alpha of 0.6 set here is what the fade-in must reach again.
        manager.fadeBackground.color = new Color(0.2f, 0.4f, 0.6f, 0.6f);
        GameObject popup = manager.popupObject;
        Assert.False(popup.activeSelf || manager.fadeBackground.gameObject.activeSelf);

        manager.ShowPopup(true, Utils.Popups.NoCoins);
        EngineHost.Run(0.25f);
        // The background fades in first; the popup waits for it.
        Assert.True(manager.fadeBackground.gameObject.activeSelf);
        Assert.False(popup.activeSelf);
        Assert.InRange(manager.fadeBackground.color.a, 0.1f, 0.5f);

        EngineHost.Run(0.4f);
        Assert.True(popup.activeSelf);
        Assert.InRange(popup.transform.localScale.x, 0.1f, 0.9f);
        EngineHost.Run(0.2f);
        Assert.Equal(1f, popup.transform.localScale.x);
        Assert.Equal(0.6f, manager.fadeBackground.color.a, 3);

        manager.HidePopup();
        EngineHost.Run(0.2f);
        // On hide, the popup shrinks first while the background stays at 0.6.
        Assert.InRange(popup.transform.localScale.x, 0.01f, 0.9f);
        Assert.Equal(0.6f, manager.fadeBackground.color.a, 3);
        EngineHost.Run(1f);
        Assert.False(popup.activeSelf || manager.fadeBackground.gameObject.activeSelf);
        Color color = manager.fadeBackground.color;
        // Only alpha fades out; red, green and blue keep the values set above.
        Assert.Equal(new[] { 0.2f, 0.4f, 0.6f, 0f }, new[] { color.r, color.g, color.b, color.a });
    }

    [Fact]
    public void CallsDuringAnimationAreIgnored()
    {
        PopupManager manager = Manager();
        manager.ShowPopup(false, Utils.Popups.NoCoins);
        EngineHost.Run(0.1f);
        // The hide and the new show both come during the first show's animation and are ignored.
        // The popup ends fully shown, and the background, asked for only by the ignored show,
        // never appears.
        manager.HidePopup();
        manager.ShowPopup(true, Utils.Popups.NoCoins);
        EngineHost.Run(1f);
        Assert.True(manager.popupObject.activeSelf);
        Assert.Equal(1f, manager.popupObject.transform.localScale.x);
        Assert.False(manager.fadeBackground.gameObject.activeSelf);

        manager.HidePopup();
        EngineHost.Run(0.1f);
        // In the same way, a show 0.1 s into hiding is ignored and the popup ends inactive.
        manager.ShowPopup(false, Utils.Popups.NoCoins);
        EngineHost.Run(1f);
        Assert.False(manager.popupObject.activeSelf);
    }
}
