/*
 * Shows the boss card for the current month. At start it finds the first entry whose month matches
 * GameManager's today. It then shows the unlocked sprite if today falls in the month's last four
 * days and the locked sprite otherwise. Finally it fills the localized boss name and the
 * availability range labels; if no entry matches, nothing is changed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using System.Globalization;

public class BossCard : MonoBehaviour
{
    public BossCardEntry[] entries;
    private Text bossNameLabel;
    private Text availabilityLabel;

    void Start()
    {
        var labelComponents = GetComponentsInChildren<Text>();
        // Relies on the order of the child Text components: the first is the name and the second
        // is the availability range, so at least two are needed.
        bossNameLabel = labelComponents[0];
        availabilityLabel = labelComponents[1];

        DateTime today = GameManager.Instance.today;

        for(int i = 0; i < entries.Length; i++)
        {
            if (today.Date.Month == entries[i].month)
            {
                JulianCalendar jc = new JulianCalendar();
                int daysInMonth = jc.GetDaysInMonth(today.Year, today.Month);

                Image image = GetComponent<Image>();
                // For a 31-day month, days 28 to 31 get the unlocked sprite, and the label below
                // reads 28 - 31.
                if (today.Day > daysInMonth - 4)
                {
                    image = GetComponent<Image>();
                    image.sprite = entries[i].unlockedImage;
                }
                else
                {
                    image = GetComponent<Image>();
                    image.sprite = entries[i].lockedImage;
                }

                bossNameLabel.text = LocalizationManager.Instance.GetString(entries[i].bossName);

                StringBuilder builder = new StringBuilder();
                builder.Append((daysInMonth - 3).ToString());
                builder.Append(" - ");
                builder.Append(daysInMonth);
                availabilityLabel.text = builder.ToString();
                break;
            }
        }
    }
}

[Serializable]
public struct BossCardEntry
{
    public Sprite lockedImage;
    public Sprite unlockedImage;
    public int month;
    public string bossName;
}
