/*
 * Builds a canvas holding the category radio buttons and the car inventory scroll view. Each theme
 * gets a button whose image joins the radio controller and whose click scrolls the inventory to
 * that theme's index.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The inventory screen: the scroll view of the car pages and a category button for each car theme
/// with cars to unlock, in catalog order.
/// </summary>
public static class InventoryScene
{
    [HostScene("inventory")]
    public static void Build()
    {
        Managers.Create();
        GameObject canvas = new GameObject("Canvas");

        GameObject categories = new GameObject("Categories");
        categories.transform.SetParent(canvas.transform);
        RadioButtonController radio = categories.AddComponent<RadioButtonController>();
        radio.onSprite = Resources.Load<Sprite>("category_on");
        radio.offSprite = Resources.Load<Sprite>("category_off");

        GameObject scrollView = new GameObject("Inventory");
        scrollView.transform.SetParent(canvas.transform);
        inventoryScrollView inventory = scrollView.AddComponent<inventoryScrollView>();
        inventory.itemType = inventoryScrollView.ItemType.Car;
        inventory.listItemPrefab = Resources.Load<GameObject>("UI/InventoryPage");
        inventory.radioButtonController = radio;

        // The button's position in this array is the theme id passed to ScrollTo.
        string[] themes = { "Winter", "Desert" };
        radio.buttons = new Image[themes.Length];
        for (int i = 0; i < themes.Length; i++)
        {
            GameObject button = new GameObject(themes[i] + "Button");
            button.transform.SetParent(categories.transform);
            radio.buttons[i] = button.AddComponent<Image>();
            // A copy per iteration: capturing i itself would make every button scroll to 2, the
            // loop's final value.
            int themeId = i;
            button.AddComponent<Button>().onClick.AddListener(() => inventory.ScrollTo(themeId));
        }
    }
}
