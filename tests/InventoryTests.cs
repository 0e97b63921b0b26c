/*
 * Checks how the inventory scroll view pages the car catalogue by theme, shows locks, and keeps
 * the category radio buttons in step with the visible page. The helpers read the scene by name:
 * page labels in hierarchy order, a page's theme icon, and a category button's sprite. Item builds
 * entries whose label key is "car_" plus the id, so Shown can be compared with ids.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InventoryTests
{
    private static inventoryScrollView Inventory()
    {
        return GameObject.Find("Inventory").GetComponent<inventoryScrollView>();
    }

    private static string[] Shown(GameObject page)
    {
        List<string> names = new List<string>();
        foreach (Text text in page.GetComponentsInChildren<Text>())
            names.Add(text.text);
        return names.ToArray();
    }

    private static bool IconShown(GameObject page, string theme)
    {
        // activeInHierarchy, so the icon counts only if it and every parent, the page included,
        // are active.
        return page.transform.Find("ThemeIcon/" + theme).gameObject.activeInHierarchy;
    }

    private static string Radio(int index)
    {
        // The button's current sprite name, "category_on" or "category_off", is the indicator
        // state the tests compare.
        return GameObject.Find("Categories").GetComponent<RadioButtonController>().buttons[index].sprite.name;
    }

    private static ContentInfo Item(int id, Utils.LevelTheme theme, Utils.UnlockedBy unlockedBy)
    {
        return new ContentInfo { id = id, theme = theme, unlockedBy = unlockedBy, localizationKey = "car_" + id };
    }

    [Fact]
    public void SceneShowsFirstThemePageAndSwipeMovesOn()
    {
        TestSupport.Reset();
        InventoryScene.Build();
        // The car is added before the first frame, so the first page is built already knowing it
        // is owned.
        GameManager.Instance.AddItemToPlayersCollection(Utils.ItemType.Car, 5, false, false);
        EngineHost.Frame();

        GameObject first = Inventory().ObjectAtIndex(0, false);
        Assert.True(first.activeInHierarchy);
        Assert.True(IconShown(first, "Winter"));
        Assert.Equal(new[] { "Bus", "Tractor" }, Shown(first));
        Assert.False(first.transform.Find("Slot0/Lock").gameObject.activeSelf);
        Assert.True(first.transform.Find("Slot1/Lock").gameObject.activeSelf);
        Assert.Equal("category_on", Radio(0));

        Inventory().GoToItem(1);
        GameObject second = Inventory().ObjectAtIndex(1, false);
        // The move to page 1 switches the page left behind off itself.
        Assert.False(first.activeSelf);
        Assert.True(IconShown(second, "Desert"));
        Assert.Equal(new[] { "Hearse", "Limo" }, Shown(second));
        Assert.Equal("category_off", Radio(0));
        Assert.Equal("category_on", Radio(1));
    }

    [Fact]
    public void ThemesPageBySixAndStartNewPages()
    {
        TestSupport.Reset();
        InventoryScene.Build();
        // Ids 0 (Classic) and 2 (Winter) are unlocked by Default, ids 10 down to 3 are Winter
        // slot-machine cars listed in reverse, and id 1 is a Desert slot-machine car. The pages
        // must leave out the Default items, sort Winter up by id and split it 6 + 2, and start a
        // new page for Desert.
        List<ContentInfo> catalog = new List<ContentInfo> { Item(0, Utils.LevelTheme.Classic, Utils.UnlockedBy.Default) };
        for (int id = 10; id > 2; id--)
            catalog.Add(Item(id, Utils.LevelTheme.Winter, Utils.UnlockedBy.SlotMachine));
        catalog.Add(Item(1, Utils.LevelTheme.Desert, Utils.UnlockedBy.SlotMachine));
        catalog.Add(Item(2, Utils.LevelTheme.Winter, Utils.UnlockedBy.Default));
        GameManager.Instance.resourceManager.carContentArray = catalog.ToArray();
        EngineHost.Frame();

        inventoryScrollView inventory = Inventory();
        Assert.Equal(new[] { "car_3", "car_4", "car_5", "car_6", "car_7", "car_8" }, Shown(inventory.ObjectAtIndex(0, true)));
        GameObject second = inventory.ObjectAtIndex(1, true);
        Assert.Equal(new[] { "car_9", "car_10" }, Shown(second));
        // The second page of a theme has its icon hidden, while the Desert page that starts a
        // theme shows its own.
        Assert.False(second.transform.Find("ThemeIcon").gameObject.activeSelf);
        GameObject third = inventory.ObjectAtIndex(2, true);
        Assert.Equal(new[] { "car_1" }, Shown(third));
        Assert.True(third.transform.Find("ThemeIcon/Desert").gameObject.activeSelf);
        // There are three pages in all, so index 3 must give null rather than throw.
        Assert.Null(inventory.ObjectAtIndex(3, true));
    }

    [Fact]
    public void ScrollToThemeAndIndicatorFollows()
    {
        TestSupport.Reset();
        InventoryScene.Build();
        List<ContentInfo> catalog = new List<ContentInfo>();
        for (int id = 0; id < 8; id++)
            catalog.Add(Item(id, Utils.LevelTheme.Winter, Utils.UnlockedBy.SlotMachine));
        catalog.Add(Item(8, Utils.LevelTheme.Desert, Utils.UnlockedBy.SlotMachine));
        GameManager.Instance.resourceManager.carContentArray = catalog.ToArray();
        EngineHost.Frame();

        GameObject.Find("DesertButton").GetComponent<Button>().onClick.Invoke();
        // Desert is category 1 but lands on page 2, because Winter's eight cars fill pages 0 and
        // 1.
        Assert.True(Inventory().ObjectAtIndex(2, false).activeSelf);
        Assert.Equal("category_on", Radio(1));

        // The second page of a theme still marks that theme; a theme past the last scrolls nowhere.
        Inventory().GoToItem(1);
        Assert.Equal("category_on", Radio(0));
        Assert.Equal("category_off", Radio(1));
        Inventory().ScrollTo(2);
        Assert.True(Inventory().ObjectAtIndex(1, false).activeSelf);
    }
}
