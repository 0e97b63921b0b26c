/*
 * Serializable enum naming the four kinds a daily reward can take.
 */
using System;

namespace Utils
{
    [Serializable]
    public enum DailyRewardType
    {
        Coins,
        Tickets,
        Item,
        HotTickets
    }
}
