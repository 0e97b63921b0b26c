/*
 * Classifies the four enemy kinds used by time attack mechanics.
 */
namespace TimeAttack.Mechanics
{
    public enum TimeAttackEnemyType
    {
        Normal,
        Boss,
        Minion,
        SpecialPhaseBlocker,
    }
}
