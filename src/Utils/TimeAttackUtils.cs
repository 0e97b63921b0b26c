namespace Utils
{
    /// <summary>
    /// Time Attack meter event types, different to LiveOpsEventType in terms of what is amount stored
    /// For time attack event total milestone amount is stored equivalent to TimeAttackConfig.TotalMeterReward
    /// For boss raid event all the milestone amount are stored but not the all of the milestone data, including icons id and etc.
    /// </summary>
    public enum TimeAttackEvent
    {
        /// <summary>
        /// Default is value 0, so an unassigned event field reads as Default.
        /// </summary>
        Default,
        Special,
    }

    /// <summary>
    /// Defines the Hot Wheels Themed assets to be used in the Time Attack main menu screen.
    /// </summary>
    public enum TimeAttackTheme
    {
        /// <summary>
        /// Unset theme fields hold zero, which selects Default.
        /// </summary>
        Default,
        HotWheels
    }
}
