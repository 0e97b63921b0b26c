/*
 * Drives the pop-up calendar, which opens and closes by animating its scale and horizontal
 * position. It moves its own selection marker and keeps the preview calendar in step. It also
 * finishes unlocking a video-locked day: a slot stores its day in pendingDailyMissionDay before a
 * rewarded video. UnlockDailyMission then records that day's mission offset as unlocked, saves,
 * selects the day and closes the calendar.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopUpCalendarController : CalendarController
{
    public AnimationCurve   movementCurve;
    public AnimationCurve   fadeCurve;
    public float            speed = 5.0f;
    public PreviewCalendarController previewCalendar;
    public int              pendingDailyMissionDay = -1;

    protected override void InitCalendar()
    {
        base.InitCalendar();
        // Clicking the selection marker closes the calendar, and the zero scale below keeps it
        // hidden until ShowPopoUpCalendar runs.
        selectedSlot.GetComponentInChildren<Button>().onClick.AddListener(() =>
        {
            ClosePopupCalendar();
        });

        transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
    }

    public void RefreshSelectedDay(int day)
    {
        Debug.Log("refreshing calendars");
        previewCalendar.RefreshSelectedDay();
        // Days are 1-based, so day 1 maps to dateSlots[0].
        selectedSlot.UpdatePosition(dateSlots[day - 1].transform.position, day, CheckCompletedDailyMissions(new DateTime(year, month, day)), IsSpecialDay(new DateTime(year, month, day)));
    }

    public void ShowPopoUpCalendar()
    {
        StartCoroutine(CalendarFadeRoutine(1));
    }

    public void ClosePopupCalendar()
    {
        StartCoroutine(CalendarFadeRoutine(-1));
    }

    public void UnlockDailyMission()
    {
        Debug.Log("unlocking daily mission");
        Debug.Log("pending daily mission " + pendingDailyMissionDay);

        GameManager gm = GameManager.Instance;
        // The -1 default means no day is waiting, so a call without a pending day does nothing.
        if (pendingDailyMissionDay > 0)
        {
            Debug.Log("unlocking day: " + pendingDailyMissionDay);
            DateTime day = new DateTime(year, month, pendingDailyMissionDay);
            gm.PlayerData.unlockedDailyMissions.Add(gm.MissionOffsetForDate(day));
            gm.SaveGame();
            // Set before RefreshSelectedDay because the preview calendar reads dailyMissionDate to
            // place its marker.
            gm.dailyMissionDate = day;
            RefreshSelectedDay(pendingDailyMissionDay);

            // refresh superstarmenu
            SuperstarStadiumMenu stadium = GetComponentInParent<SuperstarStadiumMenu>();
            if (stadium != null)
                stadium.RefreshDailyMission();

            dateSlots[pendingDailyMissionDay - 1].ToggleSlotVideoLocked(false);
            // Cleared so that a later call cannot unlock the same day again.
            pendingDailyMissionDay = -1;
            ClosePopupCalendar();
        }
    }

    IEnumerator CalendarFadeRoutine(int direction)
    {
        float progress = 1.0f;
        float progressMovement = 1.0f;
        if (direction > 0)
        {
            progress = 0.0f;
            progressMovement = 1.0f;
        }
        else
        {
            progress = 1.0f;
            progressMovement = 0.0f;
        }

        bool process = true;
        while(process)
        {
            if (direction > 0)
            {
                // progress drives the scale curve and progressMovement drives the x offset; with
                // speed 5 each covers its full range in about 0.2 seconds, or 12 frames at 60 fps.
                progress += Time.deltaTime * speed;
                progressMovement -= Time.deltaTime * speed;
            }
            else
            {
                progress -= Time.deltaTime * speed;
                progressMovement += Time.deltaTime * speed;
            }
            progress = Mathf.Clamp01(progress);

            float scale = fadeCurve.Evaluate(progress);
            float movement = movementCurve.Evaluate(progressMovement);

            transform.localScale = new Vector3(scale, scale, 1.0f);
            transform.localPosition = new Vector3(-160.0f * movement, transform.localPosition.y);

            // Only progress is clamped and tested, so the loop stops on the frame where it reaches
            // 1 when opening or 0 when closing.
            if ((progress >= 1.0f && direction > 0)
                || (progress <= 0.0f && direction < 0))
            {
                process = false;
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }

        yield return null;
    }

}
