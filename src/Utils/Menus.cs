/*
 * Menu screens that can be named, from Main to IAPShop.
 */
namespace Utils
{
    public enum Menus
    {
        Main,
        Casino,
        BattleMode,
        SuperstarStadium,
        IAPShop
    }
}
