/*
 * Popup kinds, as held by Popup.popupType.
 */
namespace Utils
{
    public enum Popups
    {
        NoCoins,
        ZeroWinChance,
        WinPopup,
        UnlockDailyMission
    }
}
