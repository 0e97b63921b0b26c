/*
 * Kinds of reward an ad can grant, including None.
 */
namespace Utils
{
    public enum AdRewardType
    {
        None,
        Coins,
        SkipMission,
        SkipMissionWaitTime,
        UnlockDailyMission,
        DoubleMissionRewardCoins
    }
}
