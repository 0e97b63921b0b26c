using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One page of the inventory: a slot per item with its name, and a lock on items the player does not own.
/// Each slot holds a Text for the name and a "Lock" child.
/// </summary>
public class InventoryPage : MonoBehaviour
{
    public Utils.ItemType itemType;
    public GameObject[] slots;

    public void InitInventoryPage(List<ContentInfo> items)
    {
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].SetActive(i < items.Count);
            if (i >= items.Count)
                continue;
            ContentInfo item = items[i];
            bool owned = GameManager.Instance.GetUnlockedItems(itemType, item.unlockedBy).Contains(item.id);
            slots[i].GetComponentInChildren<Text>().text = LocalizationManager.Instance.GetString(item.localizationKey);
            slots[i].transform.Find("Lock").gameObject.SetActive(!owned);
        }
    }
}
