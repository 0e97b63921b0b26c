/*
 * Builds a paged inventory list for one content kind chosen by itemType, drawing on the resource
 * manager's content arrays. CreateList groups the items by theme, leaving out those unlocked by
 * default, and sorts each group by id. It then splits each group into pages of at most six, and
 * each theme starts on a new page. ObjectAtIndex creates pages lazily through LoadPage and caches
 * them. ItemSelected and ScrollTo convert between page indices and theme positions for the
 * radio-button category indicator.
 */
using UnityEngine;
using System.Collections.Generic;

public class inventoryScrollView : ScrollViewBehavior, ScrollViewBehavior.Listener
{
    /// <summary>
    /// Maps a page index to its instantiated page object. The shown code never removes entries.
    /// </summary>
    private Dictionary<int, GameObject> _cache = new Dictionary<int, GameObject>();
    [Header("Templates")]
    public GameObject listItemPrefab;

    [Header("Content")]
    public ItemType itemType;
    public enum ItemType { Car, Helmet, Level }

    /// <summary>
    /// Maps a page index to the items shown on that page, at most six.
    /// </summary>
    private Dictionary<int, List<ContentInfo>> pagesDict = new Dictionary<int, List<ContentInfo>>();
    /// <summary>
    /// Keys are only the first page index of each theme, which lets a theme's start be found from
    /// any page.
    /// </summary>
    private Dictionary<int, Utils.LevelTheme> themeLocations = new Dictionary<int, Utils.LevelTheme>();

    [Header("Category indicator")]
    public RadioButtonController radioButtonController;

    public override void CreateList()
    {
        // Registers itself as the listener so that selection callbacks reach ItemSelected.
        listener = this;
        int contentAmount = 0;
        Dictionary<Utils.LevelTheme, List<ContentInfo>> themes = new Dictionary<Utils.LevelTheme, List<ContentInfo>>();
        ContentInfo[] sourceArray;
        if (itemType == ItemType.Car)
        {
            sourceArray = GameManager.Instance.resourceManager.carContentArray;
        }
        else if (itemType == ItemType.Helmet)
        {
            sourceArray = GameManager.Instance.resourceManager.helmetContentArray;
        }
        else
        {
            sourceArray = GameManager.Instance.resourceManager.levelContentArray;
        }
        foreach (ContentInfo item in sourceArray)
        {
            if (item.unlockedBy == Utils.UnlockedBy.Default)
                continue;
            if (!themes.ContainsKey(item.theme))
                themes.Add(item.theme, new List<ContentInfo>());
            themes[item.theme].Add(item);
            contentAmount++;
        }

        int pageCount = 0;
        int itemCount = 0;
        foreach (Utils.LevelTheme theme in themes.Keys)
        {
            // The current pageCount is the new theme's first page, because the previous theme
            // closed any partial page it left.
            themeLocations.Add(pageCount, theme);

            List<ContentInfo> themeList = themes[theme];
            themeList.Sort((ContentInfo x, ContentInfo y) => { return x.id.CompareTo(y.id); });
            for (int i = 0; i < themeList.Count; i++)
            {
                if (!pagesDict.ContainsKey(pageCount))
                {
                    pagesDict.Add(pageCount, new List<ContentInfo>());
                }
                pagesDict[pageCount].Add(themeList[i]);
                itemCount++;
                // Example: a theme of 8 items starting at page p puts items 0 to 5 on p. The
                // counter then resets and pageCount becomes p+1, items 6 and 7 go on p+1, and the
                // check below moves pageCount to p+2.
                if (itemCount >= 6)
                {
                    itemCount = 0;
                    pageCount++;
                }
            }
            // This closes a partial page so the next theme gets its own. A theme of exactly six
            // items has already advanced at the reset above.
            if (itemCount > 0)
                pageCount++;
            itemCount = 0;
        }
        // This sets the base class's itemCount to the number of pages, not to the local item
        // counter.
        this.itemCount = pageCount;
    }

    public override GameObject ObjectAtIndex(int index, bool loadIfNotInCache)
    {
        GameObject result = null;
        // A cached page is returned even when loadIfNotInCache is false. An uncached index returns
        // null unless loading is allowed and the index is below the page count.
        if (_cache.ContainsKey(index))
        {
            result = _cache[index];
        }
        else if (index < this.itemCount && loadIfNotInCache)
        {
            result = LoadPage(index);
            _cache[index] = result;
        }

        return result;
    }

    public override void ObjectHidden(GameObject item)
    {
    }

    public void ItemSelected(GameObject item, ScrollViewBehavior sender)
    {
        foreach (int key in _cache.Keys)
        {
            if (_cache[key] == item)
            {
                int themeStartPage = key;
                // Walks back from the selected page to the nearest page where a theme begins.
                for (; !themeLocations.ContainsKey(themeStartPage) && themeStartPage >= 0; themeStartPage--)
                {
                }
                int i = 0;
                // The theme's position among the themeLocations entries is used as the radio
                // button index.
                foreach (Utils.LevelTheme theme in themeLocations.Values)
                {
                    if (theme == themeLocations[themeStartPage])
                    {
                        radioButtonController.ToggleRadioButton(i);
                        break;
                    }
                    i++;
                }
                break;
            }
        }
    }

    private GameObject LoadPage(int index)
    {
        GameObject pageObject = Instantiate(listItemPrefab);

        // Only a theme's first page shows an icon, namely the child of ThemeIcon named after the
        // theme's enum string.
        if (themeLocations.ContainsKey(index))
        {
            Debug.Log("finding icon for " + themeLocations[index].ToString());
            pageObject.transform.FindChild("ThemeIcon").gameObject.SetActive(true);
            pageObject.transform.FindChild("ThemeIcon").FindChild(themeLocations[index].ToString()).gameObject.SetActive(true);
        }

        List<ContentInfo> pageItems = pagesDict[index];
        pageObject.GetComponent<InventoryPage>().InitInventoryPage(pageItems);
        return pageObject;
    }

    /// <summary>
    /// themeId is a position in themeLocations, not a theme value. For example, with themes
    /// starting on pages 0 and 2, themeId 1 calls GoToItem(2).
    /// </summary>
    public void ScrollTo(int themeId)
    {
        Debug.Log("Scrolling to " + themeId);
        int i = 0;
        foreach (int key in themeLocations.Keys)
        {
            if (i == themeId)
            {
                GoToItem(key);
                break;
            }
            i++;
        }
    }
}
