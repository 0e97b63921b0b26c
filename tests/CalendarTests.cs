/*
 * Checks the daily-mission calendar: a preview calendar that, when tapped, opens a popup month
 * whose scale is 0 when hidden and 1 when shown. Each test fixes GameManager.today and the
 * unlocked and completed daily missions, keyed by MissionOffsetForDate, before the first frame,
 * then taps slots by object name and lets animations run for a set time. Assertions read the
 * chosen dailyMissionDate, marker positions and labels, slot sprites, lock icons and the saved
 * playerdata.json.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CalendarTests
{
    // Builds the calendar scene on that day, with day 10 unlocked and the given day's mission
    // completed, and runs its first frame.
    private static GameManager Start(DateTime today, int completedDay)
    {
        // The dates are set between Build and the first frame, so the scene's first update already
        // sees them.
        TestSupport.Reset();
        CalendarScene.Build();
        GameManager gm = GameManager.Instance;
        gm.today = today;
        gm.PlayerData.unlockedDailyMissions.Add(gm.MissionOffsetForDate(new DateTime(2026, 2, 10)));
        gm.PlayerData.completedDailyMissions.Add(gm.MissionOffsetForDate(new DateTime(2026, 2, completedDay)));
        EngineHost.Frame();
        return gm;
    }

    private static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    private static void Tap(string name, float seconds)
    {
        Button button = Find(name).GetComponent<Button>();
        // A button that is not interactable is left alone, as a real tap would be, but time still
        // runs.
        if (button.IsInteractable())
            button.onClick.Invoke();
        EngineHost.Run(seconds);
    }

    private static float PopupScale()
    {
        return Find("PopupCalendar").transform.localScale.x;
    }

    [Fact]
    public void PickingAnOpenDayMovesBothMarkersAndClosesThePopup()
    {
        GameManager gm = Start(new DateTime(2026, 2, 20), 1);
        Assert.Equal(0f, PopupScale());

        // Opening the preview scales the popup to 1 within half a second.
        Tap("PreviewCalendar", 0.5f);
        Assert.Equal(1f, PopupScale());
        // With today the 20th and day 10 unlocked, picking day 10 sets the date, closes the popup
        // and moves both markers onto that day.
        Tap("Day10", 0.5f);

        Assert.Equal(new DateTime(2026, 2, 10), gm.dailyMissionDate);
        Assert.Equal(0f, PopupScale());
        Assert.Equal(Find("Day10").transform.position, Find("PopupMarker").transform.position);
        Assert.Equal(Find("PreviewDay10").transform.position, Find("PreviewMarker").transform.position);
        Assert.Equal("10", Find("PreviewMarkerDay").GetComponent<Text>().text);
        Assert.Equal("2026-02-10", Find("DailyMissionDate").GetComponent<Text>().text);

        Tap("PreviewCalendar", 0.5f);
        // Tapping the marker on the already chosen day only closes the popup.
        Tap("PopupMarker", 0.5f);
        Assert.Equal(0f, PopupScale());
        Assert.Equal(new DateTime(2026, 2, 10), gm.dailyMissionDate);
    }

    [Fact]
    public void VideoLockedDayIsUnlockedByTheRewardedVideoAndCancelOnlyHides()
    {
        GameManager gm = Start(new DateTime(2026, 2, 20), 1);
        int offset = gm.MissionOffsetForDate(new DateTime(2026, 2, 5));
        // Transform.Find reaches children whether active or not, so the unlock popup can be held
        // before it is shown.
        GameObject popup = Find("MenuHandler").transform.Find("UnlockDailyMission").gameObject;
        Tap("PreviewCalendar", 0.5f);

        // Day 5 is neither unlocked nor completed, so tapping it opens the unlock popup instead of
        // picking the day.
        Tap("Day5", 1f);
        Assert.True(popup.activeSelf);
        // The first button cancels: the popup hides, nothing is unlocked and the calendar stays
        // open.
        Tap("UnlockDailyMissionFirst", 1f);
        Assert.False(popup.activeSelf);
        Assert.DoesNotContain(offset, gm.PlayerData.unlockedDailyMissions);
        Assert.Equal(1f, PopupScale());

        Tap("Day5", 1f);
        // The second button plays the video; one second lets it finish, unlock and save the day,
        // pick it and close the calendar.
        Tap("UnlockDailyMissionSecond", 1f);

        Assert.False(popup.activeSelf);
        Assert.Contains(offset, gm.PlayerData.unlockedDailyMissions);
        string saved = File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerdata.json"));
        // The saved file is parsed back to show the unlock reached disk, not only memory.
        Assert.Contains(offset, JsonUtility.FromJson<PlayerData>(saved).unlockedDailyMissions);
        Assert.Equal(new DateTime(2026, 2, 5), gm.dailyMissionDate);
        Assert.Equal("5", Find("PopupMarkerDay").GetComponent<Text>().text);
        Assert.False(Find("Day5").transform.Find("Day5Lock").gameObject.activeSelf);
        // No day is left waiting for an unlock once it is done.
        Assert.Equal(-1, Find("PopupCalendar").GetComponent<PopUpCalendarController>().pendingDailyMissionDay);
        Assert.Equal(0f, PopupScale());
    }

    [Fact]
    public void MonthShowsDisabledLockedVideoLockedAndOpenDays()
    {
        // Today is the 14th, with the 14th completed and day 10 unlocked.
        Start(new DateTime(2026, 2, 14), 14);

        // February 2026 has 28 days, so neither calendar has slots past 28.
        Assert.Null(Find("Day29"));
        Assert.Null(Find("PreviewDay31"));
        // A day after today is disabled: not interactable, grey label and the locked preview
        // sprite.
        Assert.False(Find("Day15").GetComponent<Button>().IsInteractable());
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), Find("Day15Label").GetComponent<Text>().color);
        Assert.Equal("calendar_slot_locked", Find("PreviewDay15").GetComponent<Image>().sprite.name);
        // Day 27 shows its special look in locked form.
        Assert.Equal("superstar_locked", Find("Day27").GetComponent<Image>().sprite.name);
        // Day 9, not unlocked, carries a lock icon; unlocked day 10 and today do not.
        Assert.NotNull(Find("Day9Lock"));
        Assert.Null(Find("Day10Lock"));
        Assert.Null(Find("Day14Lock"));
        Assert.Equal("calendar_slot", Find("Day10").GetComponent<Image>().sprite.name);

        // Today is a special day: its backgrounds play, and the marker shows the special and
        // completed looks.
        Assert.Equal("valentine_1", Find("Day14").GetComponent<Image>().sprite.name);
        // 0.3 seconds move today's special background on to its next frame.
        EngineHost.Run(0.3f);
        Assert.Equal("valentine_2", Find("Day14").GetComponent<Image>().sprite.name);
        Assert.Equal("calendar_selected_special", Find("PopupMarker").GetComponent<Image>().sprite.name);
        Assert.NotNull(Find("PopupMarkerDone"));

        // New frames replace the preview slot's running animation.
        Find("PreviewDay14").GetComponent<PreviewCalendarSlot>().SetCalendarSlotAnimationState(CalendarSlotState.Unlocked, new Sprite[] { Resources.Load<Sprite>("superstar_1") });
        // One frame later the preview slot shows the first of the new frames.
        EngineHost.Frame();
        Assert.Equal("superstar_1", Find("PreviewDay14").GetComponent<Image>().sprite.name);
    }
}
