using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

/// <summary>
/// Base of the day cells of both calendars: the cell's background image, its video-lock icon and
/// the animation of special day backgrounds.
/// </summary>
public abstract class CalendarSlot : MonoBehaviour
{
    public GameObject       videoLockedIcon;

    protected Image         _buttonImage;
    protected IEnumerator   _routine;

    protected virtual void Awake()
    {
        _buttonImage = GetComponent<Image>();
    }

    public abstract void SetDateNumber(DateTime date);

    public abstract void SetCalendarSlotState(CalendarSlotState state, Sprite stateSprite);

    public virtual void ToggleSlotVideoLocked(bool isVideoLocked)
    {
        videoLockedIcon.SetActive(isVideoLocked);
    }

    public virtual void SetActionToSlot(UnityEngine.Events.UnityAction callback)
    {
        GetComponent<Button>().onClick.AddListener(callback);
    }

    /// <summary>
    /// Only slots that react to taps override this.
    /// </summary>
    public virtual void OnSlotOnClick(DateTime date)
    {
    }

    /// <summary>
    /// Applies the state, then plays the frames as the slot's background in place of a state sprite.
    /// </summary>
    public virtual void SetCalendarSlotAnimationState(CalendarSlotState state, Sprite[] frames)
    {
        SetCalendarSlotState(state, null);
        if (_routine != null)
        {
            StopCoroutine(_routine);
        }
        _routine = SlotAnimationRoutine(frames);
        StartCoroutine(_routine);
    }

    protected virtual IEnumerator SlotAnimationRoutine(Sprite[] frames)
    {
        int currentFrame = 0;
        while (true)
        {
            _buttonImage.sprite = frames[currentFrame];
            yield return new WaitForSeconds(0.25f);
            currentFrame = (currentFrame + 1) % frames.Length;
        }
    }
}
