using System;

/// <summary>
/// Saved Time Attack progress: the phase reached and the score.
/// </summary>
[Serializable]
public class TimeAttackInfo
{
    public int currentPhase;
    public int score;
}
