/*
 * Stores one integer per achievement type in a private dictionary that callers fill through
 * SetAchievementValue.
 */
using System.Collections.Generic;

/// <summary>
/// Keeps the current value of each achievement.
/// </summary>
public class AchievementManager
{
    public enum AchievementType
    {
        WinCarsFromCasino,
        WinHelmetsFromCasino,
        WinArenasFromCasino,
        WinItemsFromCasino
    }

    private Dictionary<AchievementType, int> _values = new Dictionary<AchievementType, int>();

    public void SetAchievementValue(AchievementType type, int value)
    {
        // Indexer assignment adds a missing key or overwrites the earlier value. It never sums the
        // two.
        _values[type] = value;
    }
}
