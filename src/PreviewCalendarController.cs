/*
 * Small calendar that opens the pop-up calendar when clicked and places its selection marker on
 * GameManager's daily mission day.
 */
using UnityEngine;
using System;
public class PreviewCalendarController : CalendarController
{
    public PopUpCalendarController popupCalendar;

    public void OnClickPreviewCalendar()
    {
        popupCalendar.ShowPopoUpCalendar();
    }

    public void RefreshSelectedDay()
    {
        int day = GameManager.Instance.dailyMissionDate.Day;
        Vector3 position = dateSlots[day - 1].transform.position;

        // Completion is checked for the mission date itself, while the special-day check uses this
        // calendar's year and month.
        selectedSlot.UpdatePosition(position, day, CheckCompletedDailyMissions(GameManager.Instance.dailyMissionDate), IsSpecialDay(new DateTime(year, month, day)));
    }



}
