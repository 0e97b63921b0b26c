using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The missions of a pool and how many of them (and of the hardcore ones) are open.
/// </summary>
public class MissionPool : ScriptableObject
{
    public List<Mission> missions;
    public int missionsUnlocked;
    public int hardcoreMissionsUnlocked;
}
