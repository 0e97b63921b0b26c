using UnityEngine;

/// <summary>
/// A catalog entry as an asset the menus hold.
/// </summary>
public class ContentInfoScriptable : ScriptableObject
{
    public ContentInfo contentInfo;

    public int id
    {
        get { return contentInfo.id; }
    }

    public Utils.LevelTheme theme
    {
        get { return contentInfo.theme; }
    }
}
