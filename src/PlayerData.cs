using System;
using System.Collections.Generic;

/// <summary>
/// The player's saved game, written as JSON by GameManager.SaveGame.
/// </summary>
[Serializable]
public class PlayerData
{
    public int coins = 1000;
    public int eventCurrency;
    public List<int> openCarIds = new List<int>();
    public List<int> openLevelIds = new List<int>();
    public List<int> openHelmetIds = new List<int>();
    // Daily missions are kept as GameManager.MissionOffsetForDate of their date.
    public List<int> unlockedDailyMissions = new List<int>();
    public List<int> completedDailyMissions = new List<int>();
    public DateTime nextMissionSkipTime;
    public TimeAttackInfo TimeAttackInfo = new TimeAttackInfo();

    public void AddCoins(int amount)
    {
        coins += amount;
    }
}
