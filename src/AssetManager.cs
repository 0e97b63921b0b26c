using UnityEngine;

/// <summary>
/// Finds the game's sprites by name.
/// </summary>
public class AssetManager : SingletonBase<AssetManager>
{
    public Sprite GetSprite(string spriteName)
    {
        return Resources.Load<Sprite>(spriteName);
    }
}
