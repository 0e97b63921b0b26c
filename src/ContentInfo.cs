using System;

/// <summary>
/// One car, helmet or level of the content catalog.
/// </summary>
[Serializable]
public class ContentInfo
{
    public int id;
    public Utils.LevelTheme theme;
    public Utils.UnlockedBy unlockedBy;
    public Utils.Rarity rarity;
    public string nameKey;
    public string localizationKey;
}
