/*
 * Loads the content catalog asset and indexes its car, helmet and level arrays into dictionaries
 * keyed by id. Car prefabs are not indexed; they are loaded by id on each call to GetCar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The content catalog (Resources/ContentCatalog) with its entries by id, and the car prefabs.
/// </summary>
[Serializable]
public class ResourceManager
{
    public ContentInfo[] carContentArray;
    public ContentInfo[] helmetContentArray;
    public ContentInfo[] levelContentArray;

    public Dictionary<int, ContentInfo> carContentInfo = new Dictionary<int, ContentInfo>();
    public Dictionary<int, ContentInfo> helmetContentInfo = new Dictionary<int, ContentInfo>();
    public Dictionary<int, ContentInfo> levelContentInfo = new Dictionary<int, ContentInfo>();

    public static ResourceManager Load()
    {
        ResourceManager manager = Resources.Load<ResourceManager>("ContentCatalog");
        // Assigning by indexer means a repeated id keeps the last entry in the array rather than
        // throwing.
        foreach (ContentInfo info in manager.carContentArray)
            manager.carContentInfo[info.id] = info;
        foreach (ContentInfo info in manager.helmetContentArray)
            manager.helmetContentInfo[info.id] = info;
        foreach (ContentInfo info in manager.levelContentArray)
            manager.levelContentInfo[info.id] = info;
        return manager;
    }

    public CarBehavior GetCar(int id)
    {
        // Id 5 loads "Cars/Car5". Resources.Load gives null for a missing path, and GetComponent
        // then throws.
        return Resources.Load<GameObject>("Cars/Car" + id).GetComponent<CarBehavior>();
    }
}
