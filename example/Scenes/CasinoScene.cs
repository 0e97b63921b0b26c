/*
 * Builds the casino screen under a menu handler with the NoCoins, ZeroWinChance and WinPopup
 * popups, and makes it the start screen. Every label, button, animator and reel is created first
 * and handed to CasinoMenu through Inspector.Add, so all are set before its Awake. The buttons are
 * then wired to the menu's handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using static Managers;

/// <summary>
/// The casino screen entered through the menu handler, with its reels, LEDs, buttons and popups. A new
/// player starts with PlayerData's 1000 coins.
/// </summary>
public static class CasinoScene
{
    [HostScene("casino")]
    public static void Build()
    {
        Managers.Create();
        MenuHandler handler = Managers.CreateMenuHandler(Utils.Popups.NoCoins, Utils.Popups.ZeroWinChance, Utils.Popups.WinPopup);
        GameObject go = new GameObject("Casino");
        go.transform.SetParent(handler.transform);
        // The casino object gets its own AudioSource.
        go.AddComponent<AudioSource>();
        Button back = Child(go, "BackButton").AddComponent<Button>();
        Button iap = Child(go, "IAPButton").AddComponent<Button>();
        GameObject bet = Child(go, "BetButton");
        GameObject start = Child(go, "StartButton");
        // The BET and START captions are set before the menu sees them; the other labels start
        // empty.
        CasinoMenu casino = Inspector.Add<CasinoMenu>(go, "menuType", Utils.Menus.Casino,
            "betText", Label(go, "BetText", ""), "chanceText", Label(go, "ChanceText", ""),
            "carsTotalText", Label(go, "CarsTotal", ""), "levelsTotalText", Label(go, "LevelsTotal", ""),
            "helmetsTotalText", Label(go, "HelmetsTotal", ""),
            "betButtonText", Label(bet, "BetLabel", "BET"), "startButtonText", Label(start, "StartLabel", "START"),
            "backButton", back, "iapShopButton", iap,
            "betButton", bet.AddComponent<Button>(), "startButton", start.AddComponent<Button>(),
            "betButtonAnim", bet.AddComponent<Animator>(), "startButtonAnim", start.AddComponent<Animator>(),
            "infoScreenAnim", Child(go, "InfoScreen").AddComponent<Animator>(),
            "slot1Anim", Reel(go, "Slot1"), "slot2Anim", Reel(go, "Slot2"), "slot3Anim", Reel(go, "Slot3"),
            "ledRibbonAnimLeft", Child(go, "LedLeft").AddComponent<Animator>(),
            "ledRibbonAnimRight", Child(go, "LedRight").AddComponent<Animator>());
        back.onClick.AddListener(casino.TransitionToPreviousScreen);
        iap.onClick.AddListener(casino.IapButtonOnClick);
        // Each button gets its down, up and click handlers on onClick, so a single tap runs all
        // three in that order.
        Button b = casino.betButton;
        b.onClick.AddListener(casino.OnBetButtonDown);
        b.onClick.AddListener(casino.OnBetButtonUp);
        b.onClick.AddListener(casino.OnBetButtonClick);
        b = casino.startButton;
        b.onClick.AddListener(casino.OnStartButtonDown);
        b.onClick.AddListener(casino.OnStartButtonUp);
        b.onClick.AddListener(casino.OnStartButtonClick);
        // true makes the casino the screen the handler starts on.
        Managers.AddScreen(handler, casino, true);
    }

    /// <summary>
    /// A reel: black cells first and last, two cells between that the spin fills.
    /// </summary>
    static Animator Reel(GameObject parent, string name)
    {
        GameObject reel = Child(parent, name);
        // Cells 0 and 3 get the black sprite; cells 1 and 2 stay without a sprite.
        for (int i = 0; i < 4; i++)
        {
            Image cell = Child(reel, name + "Cell" + i).AddComponent<Image>();
            if (i == 0 || i == 3)
                cell.sprite = Resources.Load<Sprite>("black");
        }
        // The reel's Animator is what the menu's slot1Anim to slot3Anim fields hold.
        return reel.AddComponent<Animator>();
    }

    static Text Label(GameObject parent, string name, string text)
    {
        Text label = Child(parent, name).AddComponent<Text>();
        label.text = text;
        return label;
    }
}
