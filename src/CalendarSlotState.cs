/// <summary>
/// How a calendar day slot is shown: an open day, a future day that cannot be picked yet, or a slot
/// past the end of the month.
/// </summary>
public enum CalendarSlotState
{
    Unlocked,
    Locked,
    Disabled
}
