/*
 * Item types for analytics; Reward is the only one.
 */
namespace Utils
{
    public enum AnalyticsItemType
    {
        Reward
    }
}
