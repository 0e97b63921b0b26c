/*
 * Serializable pairing of an enemy type with its score value.
 */
using UnityEngine;
using TimeAttack.Mechanics;

[System.Serializable]
public class TimeAttackCarProperties
{
    public TimeAttackEnemyType type;
    public int score;
}
