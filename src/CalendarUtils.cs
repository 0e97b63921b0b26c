/*
 * Serializable data for the calendar screens: a specific date with its normal and locked slot
 * background sprites, and per-theme sprites, strings and a mission card prefab.
 */
using UnityEngine;
using System;

[Serializable]
public struct SpecialDay
{
    public int day;
    public int month;
    public int year;
    public Sprite[] slotBackgrounds;
    public Sprite[] lockedSlotBackgrounds;
}

[Serializable]
public struct SuperStarStadiumThemeEntry
{
    public Utils.LevelTheme theme;
    public Sprite ribbonSprite;
    public Sprite titleSprite;
    public string titleString;
    public Sprite todayMission;
    public string[] todayString;
    public GameObject missionCardPrefab;
}
