/*
 * Checks first-run defaults and the save-and-reload of player data, then menu screen switching.
 * Each test starts from TestSupport.Reset, so the managers begin with an empty save folder.
 */
using UnityEngine;
using Utils;
using Xunit;

public class CoreTests
{
    [Fact]
    public void NewPlayerGetsTheStartersAndASavedGameIsLoadedBack()
    {
        TestSupport.Reset();
        Managers.Create();
        EngineHost.Frame();
        GameManager gm = GameManager.Instance;
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, gm.PlayerData.openCarIds);
        Assert.Equal(5, gm.starterHelmetCount);
        Assert.Equal(4, gm.GetLockedItems(ItemType.Level, UnlockedBy.SlotMachine).Count);

        gm.AddItemToPlayersCollection(ItemType.Car, 7, true, false);
        PlayerDataManager.Instance.ChangeTickets(3);

        // Only the engine is reset here, not TestSupport, so GAME_DATA_PATH still points at the
        // folder just written and the new managers read car 7 and the 3 tickets back from it.
        EngineHost.Reset();
        Managers.Create();
        EngineHost.Frame();
        PlayerData loaded = PlayerDataManager.Instance.PlayerData;
        // Assert.Same, not Equal: after loading, both managers must hold the very same PlayerData
        // object.
        Assert.Same(GameManager.Instance.PlayerData, loaded);
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 7 }, loaded.openCarIds);
        Assert.Equal(3, loaded.eventCurrency);
        // Car 7 is now owned, so of the slot-machine cars only 5, 6 and 8 stay locked.
        Assert.Equal(new[] { 5, 6, 8 }, GameManager.Instance.GetLockedItems(ItemType.Car, UnlockedBy.SlotMachine));
    }

    [Fact]
    public void MenuHandlerEntersScreensAndGoesBack()
    {
        TestSupport.Reset();
        Managers.Create();
        MenuHandler handler = Managers.CreateMenuHandler();
        MenuScreenBase main = Inspector.Add<MenuScreenBase>(new GameObject("Main"), "menuType", Menus.Main);
        Managers.AddScreen(handler, main, true);
        GameObject shop = handler.transform.Find("IAPShop").gameObject;
        EngineHost.Frame();
        Assert.True(main.gameObject.activeSelf);
        Assert.False(shop.activeSelf);

        handler.TransitionToNextScreen(Menus.IAPShop);
        Assert.False(main.gameObject.activeSelf);
        Assert.True(shop.activeSelf);

        // Going back is asked of the shop screen itself, and the screen that was active before
        // must come back.
        shop.GetComponent<MenuScreenBase>().TransitionToPreviousScreen();
        Assert.True(main.gameObject.activeSelf);
        Assert.False(shop.activeSelf);
    }
}
