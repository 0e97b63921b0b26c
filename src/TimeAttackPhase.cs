using System;
using UnityEngine;

/// <summary>
/// One phase of a Time Attack mission: enemies, a boss with minions, or a special.
/// </summary>
[Serializable]
public class TimeAttackPhase
{
    public Utils.TimeAttackPhaseType timeAttackPhaseType;
    public int enemyAmount;
    public float enemySpawnInterval;
    public CarID[] enemyCars;
    public HelmetID[] enemyHelmets;
    public CarID bossCar;
    public HelmetID bossHelmet;
    public float minionSpawnInterval;
    public CarID[] minionCars;
    public HelmetID[] minionHelmets;
    public int killScore;
    public int minionKillScore;
    public int bossKillScore;
    public bool spawnEnemiesInOrder;
    public GameObject[] timeAttackSpecials;
    public int specialSurvivalScore;
    public float TimeOut;
}
