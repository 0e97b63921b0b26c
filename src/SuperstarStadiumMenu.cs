using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stadium screen holding the preview and popup calendars; shows the mission of the chosen daily
/// mission day.
/// </summary>
public class SuperstarStadiumMenu : MenuScreenBase
{
    public Text dailyMissionDateText;
    public Text dailyMissionText;

    public override void WillEnterMenu()
    {
        RefreshDailyMission();
    }

    /// <summary>
    /// The day's mission is the pool's mission at the day's offset, wrapping around the pool.
    /// </summary>
    public void RefreshDailyMission()
    {
        DateTime date = _gman.dailyMissionDate;
        List<Mission> missions = _gman.CurrentMissionPool.missions;
        dailyMissionDateText.text = date.ToString("yyyy-MM-dd");
        dailyMissionText.text = "Mission " + missions[_gman.MissionOffsetForDate(date) % missions.Count].id;
    }
}
