/*
 * Central singleton for saved progress and content. Awake loads the catalog through
 * ResourceManager, then either reads playerdata.json from the persistent data path or builds fresh
 * PlayerData holding the default-unlocked items. Catalog and OpenIds map an ItemType to its
 * content array and its owned-id list, and the unlock queries combine the two with set operations.
 * SaveGame writes the whole PlayerData back as JSON. Daily missions are keyed by a day number
 * derived from a date.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Utils;

/// <summary>
/// Holds the player's saved game, the content catalog and the daily mission dates.
/// </summary>
public class GameManager : SingletonBase<GameManager>
{
    public ResourceManager resourceManager;
    public MissionPool missionPool;
    public Mission currentMission;
    public Text coinCounter;
    public int rewardMultiplier = 1;
    /// <summary>
    /// Set to the local date in Awake; Start copies it into dailyMissionDate.
    /// </summary>
    public DateTime today;
    public DateTime dailyMissionDate;
    public Scenes activeScene;

    public PlayerData PlayerData { get; private set; }
    public AchievementManager AchievementManager { get; private set; }

    public MissionPool CurrentMissionPool
    {
        get { return missionPool; }
    }

    public int starterCarCount
    {
        // These counts are recomputed from the catalog on every read and are not cached.
        get { return GetAllUnlockableItems(ItemType.Car, UnlockedBy.Default).Count; }
    }

    public int starterLevelCount
    {
        get { return GetAllUnlockableItems(ItemType.Level, UnlockedBy.Default).Count; }
    }

    public int starterHelmetCount
    {
        get { return GetAllUnlockableItems(ItemType.Helmet, UnlockedBy.Default).Count; }
    }

    private string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "playerdata.json"); }
    }

    void Awake()
    {
        today = DateTime.Today;
        // The catalog must be loaded before the default-unlock queries below, because they read
        // its content arrays.
        resourceManager = ResourceManager.Load();
        AchievementManager = new AchievementManager();
        if (File.Exists(SavePath))
        {
            // An existing save is used exactly as read; no default items are added in this branch.
            PlayerData = JsonUtility.FromJson<PlayerData>(File.ReadAllText(SavePath));
        }
        else
        {
            // A new player starts with the items unlocked by default.
            PlayerData = new PlayerData();
            // With UnlockedBy.Default both tests in the filter are the same, so exactly the
            // starter ids are added.
            PlayerData.openCarIds.AddRange(GetAllUnlockableItems(ItemType.Car, UnlockedBy.Default));
            PlayerData.openLevelIds.AddRange(GetAllUnlockableItems(ItemType.Level, UnlockedBy.Default));
            PlayerData.openHelmetIds.AddRange(GetAllUnlockableItems(ItemType.Helmet, UnlockedBy.Default));
        }
    }

    void Start()
    {
        // Start runs after the host or a test may have changed today.
        dailyMissionDate = today;
    }

    public void SaveGame()
    {
        File.WriteAllText(SavePath, JsonUtility.ToJson(PlayerData));
    }

    /// <summary>
    /// Catalog ids of the type that the given way unlocks, the starters (Default) included.
    /// </summary>
    public HashSet<int> GetAllUnlockableItems(ItemType type, UnlockedBy unlockedBy)
    {
        HashSet<int> ids = new HashSet<int>();
        foreach (ContentInfo info in Catalog(type))
        {
            // Default items pass for any requested way, so asking for cars of way X returns the X
            // cars plus the starter cars.
            if (info.unlockedBy == unlockedBy || info.unlockedBy == UnlockedBy.Default)
                ids.Add(info.id);
        }
        return ids;
    }

    public HashSet<int> GetUnlockedItems(ItemType type, UnlockedBy unlockedBy)
    {
        HashSet<int> ids = GetAllUnlockableItems(type, unlockedBy);
        // Keeps only the ids the player owns. Owned ids outside this way's catalog set are
        // dropped.
        ids.IntersectWith(OpenIds(type));
        return ids;
    }

    public HashSet<int> GetLockedItems(ItemType type, UnlockedBy unlockedBy)
    {
        HashSet<int> ids = GetAllUnlockableItems(type, unlockedBy);
        // Leaves the catalog ids of this way that the player does not own yet.
        ids.ExceptWith(OpenIds(type));
        return ids;
    }

    public void AddItemToPlayersCollection(ItemType type, int id, bool save, bool sendAnalytics)
    {
        List<int> ids = OpenIds(type);
        // Prevents duplicate ids in the saved list. Analytics and saving still run when the id was
        // already owned.
        if (!ids.Contains(id))
            ids.Add(id);
        if (sendAnalytics)
            AnalyticsController.GameAnalyticsDesignEvent(new string[] { "Item", "Unlocked", type.ToString(), id.ToString() });
        if (save)
            SaveGame();
    }

    /// <summary>
    /// Shows the coins won or spent on the coin counter, with the coin sound for winnings.
    /// </summary>
    public void PlayFlyingCoins(int amount, bool playSound = false)
    {
        // Positive amounts get a plus sign: 50 shows +50, -20 shows -20 and 0 shows 0.
        coinCounter.text = (amount > 0 ? "+" : "") + amount;
        if (playSound)
            SingletonBase<AudioManager>.Instance.FXPlayOneShot("coins");
    }

    public int GetRewardMultiplier()
    {
        return rewardMultiplier;
    }

    public int MissionOffsetForDate(DateTime date)
    {
        // Counts whole days since DateTime.MinValue, ignoring the time of day, so consecutive days
        // give consecutive offsets.
        return (int)(date.Date - DateTime.MinValue).TotalDays;
    }

    private ContentInfo[] Catalog(ItemType type)
    {
        if (type == ItemType.Car)
            return resourceManager.carContentArray;
        if (type == ItemType.Helmet)
            return resourceManager.helmetContentArray;
        // Any type other than Car or Helmet falls through to the level catalog.
        return resourceManager.levelContentArray;
    }

    private List<int> OpenIds(ItemType type)
    {
        if (type == ItemType.Car)
            return PlayerData.openCarIds;
        if (type == ItemType.Helmet)
            return PlayerData.openHelmetIds;
        // Returns the live list inside PlayerData, so AddItemToPlayersCollection changes the save
        // data directly.
        return PlayerData.openLevelIds;
    }
}
