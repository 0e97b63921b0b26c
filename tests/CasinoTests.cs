/*
 * Tests the slot-machine casino. Casino resets, builds the scene, runs 0.1 seconds and returns its
 * CasinoMenu, and Tap invokes a button then runs one frame. A spin takes the bet from the coins
 * and, after its animation, opens one locked car, level or helmet and saves; the chance shown
 * depends on how many prizes are still locked and on the bet, which the bet button cycles. OpenAll
 * and the extra cars in the theory set how many stay locked.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CasinoTests
{
    private static CasinoMenu Casino()
    {
        TestSupport.Reset();
        CasinoScene.Build();
        EngineHost.Run(0.1f);
        return Object.FindObjectOfType<CasinoMenu>();
    }

    private static void Tap(Button button)
    {
        button.onClick.Invoke();
        EngineHost.Frame();
    }

    /// <summary>
    /// Opens cars and levels 5 to 8, and helmets with id below 9 - lockedLeft, so 1 leaves helmet 8
    /// locked and 0 opens all four.
    /// </summary>
    private static void OpenAll(int lockedLeft)
    {
        PlayerData data = GameManager.Instance.PlayerData;
        for (int id = 5; id < 9; id++)
        {
            data.openCarIds.Add(id);
            data.openLevelIds.Add(id);
            if (id < 9 - lockedLeft)
                data.openHelmetIds.Add(id);
        }
    }

    private static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    [Fact]
    public void SpinTakesBetAndAppliesDrawnPrize()
    {
        CasinoMenu casino = Casino();
        PlayerData data = GameManager.Instance.PlayerData;
        // At the start every prize is locked, so the chance at the first bet of 100 is 100% and no
        // helmet of 4 is won.
        Assert.Equal("BET\n100", casino.betText.text);
        Assert.Equal("100.0%", casino.chanceText.text);
        Assert.Equal("0/4", casino.helmetsTotalText.text);

        // Spinning takes the 100 bet at once (1000 to 900) and disables every button until the
        // reels stop.
        Tap(casino.startButton);
        Assert.Equal(900, data.coins);
        Assert.False(casino.startButton.interactable || casino.betButton.interactable || casino.iapShopButton.interactable || casino.backButton.interactable);

        // 1.8 seconds is enough for the reels to stop and the prize to be applied and saved.
        EngineHost.Run(1.8f);
        // With every prize locked the chance is 1, so the draw wins one item.
        Assert.Equal(16, data.openCarIds.Count + data.openLevelIds.Count + data.openHelmetIds.Count);
        PlayerData saved = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerdata.json")));
        Assert.Equal(900, saved.coins);
        Assert.Equal(data.openHelmetIds, saved.openHelmetIds);
        Assert.Equal(data.openCarIds, saved.openCarIds);
        Assert.Equal(data.openLevelIds, saved.openLevelIds);
        // The first and third reels and the win popup all show the prize sprite.
        string reel = GameObject.Find("Slot1Cell0").GetComponent<Image>().sprite.name;
        Assert.Equal(reel, GameObject.Find("Slot3Cell0").GetComponent<Image>().sprite.name);
        Assert.Equal(reel, GameObject.Find("WinPopupImage").GetComponent<Image>().sprite.name);
        Assert.Equal("You got", GameObject.Find("WinPopupTitle").GetComponent<Text>().text);
        Assert.True(casino.startButton.interactable);

        // Two more seconds close the win popup.
        EngineHost.Run(2f);
        Assert.False(Shown("WinPopup"));
    }

    [Theory]
    [InlineData(0, new[] { "2.4%", "8.3%", "28.9%", "43.7%", "1.0%" })]
    [InlineData(9988, new[] { "2.0%", "3.0%", "4.0%", "5.0%", "1.0%" })]
    public void ChanceFollowsEachBetWithItsFloor(int wonExtraCars, string[] expected)
    {
        CasinoMenu casino = Casino();
        // Leaves only helmet 8 locked.
        OpenAll(1);
        // One locked of 12 (ratio^2, ^1.5, ^1, ^0.5, ^0.33333 for bets 200..500, 100), or one of
        // 10000 where every bet falls to its floor.
        ResourceManager catalog = GameManager.Instance.resourceManager;
        List<ContentInfo> cars = new List<ContentInfo>(catalog.carContentArray);
        // Each extra car is a slot-machine prize already won, so 9988 of them make 12 + 9988 =
        // 10000 prizes with one locked.
        for (int id = 100; id < 100 + wonExtraCars; id++)
        {
            cars.Add(new ContentInfo { id = id, unlockedBy = Utils.UnlockedBy.SlotMachine });
            GameManager.Instance.PlayerData.openCarIds.Add(id);
        }
        catalog.carContentArray = cars.ToArray();
        // The first tap gives (1/12)^1.5 ≈ 0.0241, shown "2.4%"; the fifth, back at bet 100, gives
        // (1/12)^2 ≈ 0.0069, raised to its 1.0% floor.
        foreach (string chance in expected)
        {
            Tap(casino.betButton);
            Assert.Equal(chance, casino.chanceText.text);
        }
        Assert.Equal("BET\n100", casino.betText.text);
    }

    [Fact]
    public void StartIsRefusedWhenNothingIsLeftToWin()
    {
        CasinoMenu casino = Casino();
        // With nothing locked the chance is 0, so start is refused: coins stay at 1000 and only
        // the first part of the ZeroWinChance popup appears.
        OpenAll(0);
        Tap(casino.startButton);
        EngineHost.Run(1f);
        Assert.Equal(1000, GameManager.Instance.PlayerData.coins);
        Assert.True(Shown("ZeroWinChance"));
        Assert.False(Shown("ZeroWinChanceSecond"));

        // Its first button closes the popup.
        Tap(GameObject.Find("ZeroWinChanceFirst").GetComponent<Button>());
        EngineHost.Run(1f);
        Assert.False(Shown("ZeroWinChance"));
    }

    [Fact]
    public void StartIsRefusedWithoutEnoughCoins()
    {
        CasinoMenu casino = Casino();
        // 50 coins is below the 100 bet, so start is refused with the no-coins message.
        GameManager.Instance.PlayerData.coins = 50;
        Tap(casino.startButton);
        EngineHost.Run(1f);
        Assert.Equal(50, GameManager.Instance.PlayerData.coins);
        Assert.Equal("You don't have enough coins for this bet.", GameObject.Find("NoCoinsMessage").GetComponent<Text>().text);

        // The first button only closes the message, leaving the casino shown.
        Tap(GameObject.Find("NoCoinsFirst").GetComponent<Button>());
        EngineHost.Run(1f);
        Assert.False(Shown("NoCoins"));
        Assert.True(Shown("Casino"));

        Tap(casino.startButton);
        EngineHost.Run(1f);
        // The second button leaves the casino for the IAP shop.
        Tap(GameObject.Find("NoCoinsSecond").GetComponent<Button>());
        EngineHost.Run(1f);
        Assert.False(Shown("NoCoins"));
        Assert.False(Shown("Casino"));
        Assert.True(Shown("IAPShop"));
    }
}
