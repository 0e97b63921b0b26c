using UnityEngine;
using System;

/// <summary>
/// Base of the preview and popup calendars: lays out the month of GameManager.today in its day
/// slots and puts the selected-slot marker on GameManager.dailyMissionDate.
/// </summary>
public class CalendarController : MonoBehaviour
{
    public CalendarSlot[]       dateSlots;
    public CalendarSelectedSlot selectedSlot;
    public SpecialDay[]         specialDays;
    public Sprite               unlockedSlotSprite;
    public Sprite               lockedSlotSprite;

    protected int               year;
    protected int               month;

    protected virtual void Start()
    {
        InitCalendar();
    }

    /// <summary>
    /// Slot index is day - 1; slots past the month's end are disabled, days after today locked and
    /// past days whose daily mission was not unlocked video locked.
    /// </summary>
    protected virtual void InitCalendar()
    {
        GameManager gm = GameManager.Instance;
        DateTime today = gm.today.Date;
        year = today.Year;
        month = today.Month;
        int daysInMonth = DateTime.DaysInMonth(year, month);

        for (int i = 0; i < dateSlots.Length; i++)
        {
            CalendarSlot slot = dateSlots[i];
            if (i >= daysInMonth)
            {
                slot.SetCalendarSlotState(CalendarSlotState.Disabled, null);
                continue;
            }

            DateTime date = new DateTime(year, month, i + 1);
            slot.SetDateNumber(date);
            bool locked = date > today;
            CalendarSlotState state = locked ? CalendarSlotState.Locked : CalendarSlotState.Unlocked;
            int special = SpecialDayIndex(date);
            if (special >= 0)
            {
                slot.SetCalendarSlotAnimationState(state, locked ? specialDays[special].lockedSlotBackgrounds : specialDays[special].slotBackgrounds);
            }
            else
            {
                slot.SetCalendarSlotState(state, locked ? lockedSlotSprite : unlockedSlotSprite);
            }
            slot.ToggleSlotVideoLocked(date < today && !gm.PlayerData.unlockedDailyMissions.Contains(gm.MissionOffsetForDate(date)));
        }

        DateTime selected = gm.dailyMissionDate;
        selectedSlot.UpdatePosition(dateSlots[selected.Day - 1].transform.position, selected.Day, CheckCompletedDailyMissions(selected), IsSpecialDay(selected));
    }

    protected bool CheckCompletedDailyMissions(DateTime date)
    {
        GameManager gm = GameManager.Instance;
        return gm.PlayerData.completedDailyMissions.Contains(gm.MissionOffsetForDate(date));
    }

    protected bool IsSpecialDay(DateTime date)
    {
        return SpecialDayIndex(date) >= 0;
    }

    int SpecialDayIndex(DateTime date)
    {
        return Array.FindIndex(specialDays, s => s.day == date.Day && s.month == date.Month && s.year == date.Year);
    }
}
