/// <summary>
/// The PopupManager with its fade background, easing curves and speeds, animating the NoCoins popup.
/// </summary>
public static class PopupScene
{
    [HostScene("popup")]
    public static void Build()
    {
        Managers.Create();
        Managers.CreateMenuHandler(Utils.Popups.NoCoins);
    }
}
