/*
 * Makes a day button in the pop-up calendar. Clicking an unlocked day makes it the daily mission
 * day, refreshes the stadium menu and the calendar's marker, and closes the calendar. Clicking a
 * video-locked day instead opens a popup. The popup's accept button stores the day as pending on
 * the controller and starts a rewarded video.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PopUpCalendarSlot : CalendarSlot
{
    Text            _dateNumber;
    int             _day;
    /// <summary>
    /// Mirrors the lock state passed to ToggleSlotVideoLocked and decides which branch
    /// OnSlotOnClick takes.
    /// </summary>
    bool            isVideoLocked = false;

    protected override void Awake()
    {
        base.Awake();
        _dateNumber = GetComponentInChildren<Text>();
    }

    public override void SetDateNumber(System.DateTime date)
    {
        _dateNumber.text = date.Day.ToString();
        _day = date.Day;
        Button button = GetComponent<Button>();

        // The click handler captures this date, which OnSlotOnClick later stores as the daily
        // mission date.
        button.onClick.AddListener(() =>
        {
            OnSlotOnClick(date);
        });
    }

    public override void ToggleSlotVideoLocked(bool isVideoLocked)
    {
        base.ToggleSlotVideoLocked(isVideoLocked);
        this.isVideoLocked = isVideoLocked;
    }

    public override void SetActionToSlot(UnityEngine.Events.UnityAction callback)
    {
        base.SetActionToSlot(callback);
    }

    public override void SetCalendarSlotState(CalendarSlotState state, Sprite stateSprite)
    {
        if (stateSprite != null)
        {
            _buttonImage.sprite = stateSprite;
            // Resizes the slot to the new sprite's own pixel size.
            _buttonImage.SetNativeSize();
        }

        switch (state)
        {
            // Disabled hides the slot, Locked greys the number and disables the button, and any
            // other state only changes the sprite.
            case CalendarSlotState.Disabled:
                gameObject.SetActive(false);
                break;
            case CalendarSlotState.Locked:
                _dateNumber.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                Button button = GetComponent<Button>();
                if (button != null)
                {
                    button.interactable = false;
                }
                break;
        }
    }

    public override void OnSlotOnClick(DateTime date)
    {
        if (!isVideoLocked)
        {
            // Set before the controller's refresh, because the preview calendar reads this date to
            // place its marker.
            GameManager.Instance.dailyMissionDate = date;
            SuperstarStadiumMenu superstarStadium = GetComponentInParent<SuperstarStadiumMenu>();
            if (superstarStadium != null)
                superstarStadium.RefreshDailyMission();

            PopUpCalendarController controller = GetComponentInParent<PopUpCalendarController>();
            controller.RefreshSelectedDay(_day);
            controller.ClosePopupCalendar();
        }
        else
        {
            Debug.Log("showing popup");
            MenuHandler menuManager = GetComponentInParent<MenuHandler>();
            Popup popup = menuManager.GetPopup(Utils.Popups.UnlockDailyMission);
            Popup.BtnDelegate cancelCallback  = () => popup.Hide();
            Popup.BtnDelegate getPointsCallback = () =>
            {
                PopUpCalendarController popupCalendar = GetComponentInParent<PopUpCalendarController>();
                if (popupCalendar == null)
                {
                    Debug.Log("controller not found");
                }

                // UnlockDailyMission on the controller reads this value and then resets it to -1.
                popupCalendar.pendingDailyMissionDay = _day;
                GameObject.FindGameObjectWithTag("Supersonic").GetComponent<IronsourceHelper>().ShowRewardedVideo(Utils.AdRewardType.UnlockDailyMission, "Calendar", 0, 0);
                Debug.Log("pending day: " + _day);

                popup.Hide();
            };

            popup.Init("", LocalizationManager.Instance.GetString("watch_a_video_to_unlock"), "", "", "", null, new Vector2(), cancelCallback, getPointsCallback, -1f);
            menuManager.ShowPopup(popup, true);
            popup.GetComponent<Canvas>().sortingOrder = 2;
        }
    }
}
