/*
 * Slot for the preview calendar. It keeps only its day number, swaps sprites without resizing,
 * ignores video locks and can loop a sprite animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class PreviewCalendarSlot : CalendarSlot
{
    public int  dayNumber;

    public override void SetDateNumber(System.DateTime date)
    {
        dayNumber = date.Day;
    }

    public override void SetCalendarSlotState(CalendarSlotState state, Sprite stateSprite)
    {
        if (stateSprite != null)
        {
            _buttonImage.sprite = stateSprite;
        }

        // Only Disabled has an effect here, and it hides the slot.
        switch (state)
        {
            case CalendarSlotState.Disabled:
                gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Empty, so preview slots keep no lock state.
    /// </summary>
    public override void ToggleSlotVideoLocked(bool isVideoLocked)
    {
    }

    public override void SetCalendarSlotAnimationState(CalendarSlotState state, Sprite[] frames)
    {
        // A running animation is stopped and replaced by one that plays the new frames.
        if (_routine != null)
        {
            StopCoroutine(_routine);
            _routine = SlotAnimationRoutine(frames);
            StartCoroutine(_routine);
        }
        else
        {
            _routine = SlotAnimationRoutine(frames);
            StartCoroutine(_routine);
        }
    }

    protected override IEnumerator SlotAnimationRoutine(Sprite[] frames)
    {
        Image image = GetComponent<Image>();

        int currentFrame = 0;
        float frameDuration = 0.25f;
        // Loops until stopped, showing each frame for 0.25 seconds, so four frames cycle once per
        // second; frames needs at least one entry.
        while (true)
        {
            image.sprite = frames[currentFrame];
            yield return new WaitForSeconds(frameDuration);
            currentFrame++;
            if (currentFrame >= frames.Length)
            {
                currentFrame = 0;
            }
        }
    }
}
