/*
 * Keeps the catalog's car or helmet entries, as loaded into GameManager's resourceManager, whose
 * rarity is one of those given. Each match is wrapped in a new ContentInfoScriptable, in catalog
 * order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utils;

/// <summary>
/// Hands out the catalog's cars and helmets of given rarities as assets.
/// </summary>
public class ResourceManagerMono : SingletonBase<ResourceManagerMono>
{
    public List<ContentInfoScriptable> GetCarContentInfos(params Rarity[] rarities)
    {
        return Filter(SingletonBase<GameManager>.Instance.resourceManager.carContentArray, rarities);
    }

    public List<ContentInfoScriptable> GetHelmetContentInfos(params Rarity[] rarities)
    {
        return Filter(SingletonBase<GameManager>.Instance.resourceManager.helmetContentArray, rarities);
    }

    private List<ContentInfoScriptable> Filter(ContentInfo[] items, Rarity[] rarities)
    {
        List<ContentInfoScriptable> result = new List<ContentInfoScriptable>();
        foreach (ContentInfo item in items)
        {
            // Passing no rarities matches nothing and gives an empty list; repeating a rarity
            // changes nothing.
            if (Array.IndexOf(rarities, item.rarity) >= 0)
            {
                // Each call creates new asset instances, so two calls never share the same wrapper
                // objects.
                ContentInfoScriptable asset = ScriptableObject.CreateInstance<ContentInfoScriptable>();
                asset.contentInfo = item;
                result.Add(asset);
            }
        }
        return result;
    }
}
