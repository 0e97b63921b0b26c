/*
 * Shows one item of a list at a time. On Start the subclass builds the list, then item 0 is shown.
 * GoToItem gets the item from the subclass, deactivates the previous one and hands it to
 * ObjectHidden, parents and shows the new one, then reports it to the listener.
 */
using UnityEngine;

/// <summary>
/// Shows one item of a list at a time; the subclass builds the list and loads its items.
/// </summary>
public abstract class ScrollViewBehavior : MonoBehaviour
{
    public interface Listener
    {
        void ItemSelected(GameObject item, ScrollViewBehavior sender);
    }

    protected Listener listener;
    protected int itemCount;

    private GameObject _shown;

    protected virtual void Start()
    {
        CreateList();
        GoToItem(0);
    }

    public abstract void CreateList();

    public abstract GameObject ObjectAtIndex(int index, bool loadIfNotInCache);

    public abstract void ObjectHidden(GameObject item);

    public void GoToItem(int index)
    {
        // An out-of-range index is ignored, so with itemCount 0 the GoToItem(0) in Start shows
        // nothing.
        if (index < 0 || index >= itemCount)
            return;
        GameObject item = ObjectAtIndex(index, true);
        // Going to the item already shown skips hiding it; it is only re-shown and reported again.
        if (_shown != null && _shown != item)
        {
            _shown.SetActive(false);
            ObjectHidden(_shown);
        }
        item.transform.SetParent(transform, false);
        item.SetActive(true);
        _shown = item;
        if (listener != null)
            listener.ItemSelected(item, this);
    }
}
