/*
 * Builds the stadium screen as the handler's start screen, with the UnlockDailyMission popup and
 * the ad helper, then two calendars under it filled by Fill. The preview and popup controllers are
 * linked to each other once both are filled. These controllers are added with AddComponent to an
 * active object, so their Awake runs before the fields below are assigned, unlike the screen made
 * through Inspector.Add.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Managers;

/// <summary>
/// The superstar stadium screen with the preview calendar ("PreviewCalendar", slots "PreviewDayN",
/// marker "PreviewMarker") and the popup calendar ("PopupCalendar", slots "DayN" with label
/// "DayNLabel" and video lock "DayNLock", marker "PopupMarker"); special days 2026-02-14 and
/// 2026-02-27; the UnlockDailyMission popup and the ad helper.
/// </summary>
public static class CalendarScene
{
    [HostScene("calendar")]
    public static void Build()
    {
        Managers.Create();
        // The only popup this scene registers.
        MenuHandler handler = Managers.CreateMenuHandler(Utils.Popups.UnlockDailyMission);
        Managers.CreateAdHelper();

        GameObject stadium = new GameObject("SuperstarStadium");
        // The text fields are set before the menu's Awake; true makes this the screen the handler
        // starts on.
        Managers.AddScreen(handler, Inspector.Add<SuperstarStadiumMenu>(stadium, "menuType", Utils.Menus.SuperstarStadium,
            "dailyMissionDateText", Child(stadium, "DailyMissionDate").AddComponent<Text>(),
            "dailyMissionText", Child(stadium, "DailyMission").AddComponent<Text>()), true);

        GameObject previewObject = Child(stadium, "PreviewCalendar");
        previewObject.transform.localPosition = new Vector3(0f, 300f, 0f);
        PreviewCalendarController preview = previewObject.AddComponent<PreviewCalendarController>();
        // Tapping the preview calendar's own button runs OnClickPreviewCalendar.
        previewObject.AddComponent<Button>().onClick.AddListener(preview.OnClickPreviewCalendar);
        Fill(preview, "PreviewDay", "PreviewMarker", false);

        GameObject popupObject = Child(stadium, "PopupCalendar");
        PopUpCalendarController popup = popupObject.AddComponent<PopUpCalendarController>();
        popup.fadeCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        popup.movementCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        // The popup points back to the preview calendar; preview.popupCalendar is set after the
        // popup has been filled.
        popup.previewCalendar = preview;
        Fill(popup, "Day", "PopupMarker", true);
        preview.popupCalendar = popup;
    }

    /// <summary>
    /// Makes 31 day slots and a selection marker under the calendar; popup slots also get a label,
    /// a button and a video lock icon.
    /// </summary>
    static void Fill(CalendarController calendar, string slotName, string markerName, bool popup)
    {
        List<CalendarSlot> slots = new List<CalendarSlot>();
        for (int day = 1; day <= 31; day++)
        {
            GameObject go = Child(calendar.gameObject, slotName + day);
            // Seven columns 40 apart, rows going down; day 9 gives (9-1)%7*40 = 40 and (9-1)/7*-40
            // = -40.
            go.transform.localPosition = new Vector3((day - 1) % 7 * 40f, (day - 1) / 7 * -40f, 0f);
            go.AddComponent<Image>();
            if (!popup)
            {
                slots.Add(go.AddComponent<PreviewCalendarSlot>());
                // Preview slots need only the image.
                continue;
            }
            Child(go, slotName + day + "Label").AddComponent<Text>();
            go.AddComponent<Button>();
            GameObject videoLock = Child(go, slotName + day + "Lock");
            videoLock.AddComponent<Image>().sprite = Resources.Load<Sprite>("calendar_video_lock");
            slots.Add(go.AddComponent<PopUpCalendarSlot>());
            // One slot is added per day, so index day-1 is the slot just made.
            slots[day - 1].videoLockedIcon = videoLock;
        }
        calendar.dateSlots = slots.ToArray();
        calendar.unlockedSlotSprite = Resources.Load<Sprite>("calendar_slot");
        calendar.lockedSlotSprite = Resources.Load<Sprite>("calendar_slot_locked");
        // Two special days with their own slot sprites.
        calendar.specialDays = new[] { Special(14, "valentine"), Special(27, "superstar") };

        GameObject marker = Child(calendar.gameObject, markerName);
        CalendarSelectedSlot selected = marker.AddComponent<CalendarSelectedSlot>();
        selected.background = marker.AddComponent<Image>();
        selected.normalSprite = Resources.Load<Sprite>("calendar_selected");
        selected.specialSprite = Resources.Load<Sprite>("calendar_selected_special");
        selected.dayText = Child(marker, markerName + "Day").AddComponent<Text>();
        selected.completedIcon = Child(marker, markerName + "Done");
        selected.completedIcon.AddComponent<Image>().sprite = Resources.Load<Sprite>("calendar_completed");
        // Only the popup marker can be tapped.
        if (popup)
            marker.AddComponent<Button>();
        calendar.selectedSlot = selected;
    }

    /// <summary>
    /// Sprite names come from name: "valentine" loads "valentine_1", "valentine_2" and
    /// "valentine_locked".
    /// </summary>
    static SpecialDay Special(int day, string name)
    {
        SpecialDay special = new SpecialDay();
        special.day = day;
        special.month = 2;
        special.year = 2026;
        special.slotBackgrounds = new[] { Resources.Load<Sprite>(name + "_1"), Resources.Load<Sprite>(name + "_2") };
        special.lockedSlotBackgrounds = new[] { Resources.Load<Sprite>(name + "_locked") };
        return special;
    }
}
