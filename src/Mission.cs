using UnityEngine;

/// <summary>
/// A mission asset. Ids of 10000 and up are hardcore missions.
/// </summary>
public class Mission : ScriptableObject
{
    public int id;
    public TimeAttackPhase[] timeAttackPhase;
    public int timeAttackLoopBack;
    public bool timeAttackContinueFromLastReachedPhase;
}
