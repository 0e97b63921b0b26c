/*
 * Serializable enums for live-ops event kinds, time attack phases, two teams and reward kinds.
 */
using System;

namespace Utils
{
    [Serializable]
    public enum LiveOpsEventType
    {
        BossRaid,
        TimeAttack,
        SpecialTimeAttack,
    }

    [Serializable]
    public enum TimeAttackPhaseType
    {
        Enemies,
        Boss,
        Special
    }

    [Serializable]
    public enum Team
    {
        Blue,
        Red
    }

    /// <summary>
    /// Members take implicit values from zero, so inserting one shifts every later value.
    /// </summary>
    [Serializable]
    public enum TimeAttackRewardType
    {
        Coins,
        Bolts,
        Tickets,
        Car,
        Helmet,
        Arena,
        HotBolts,
        HotTickets,
    }
}
