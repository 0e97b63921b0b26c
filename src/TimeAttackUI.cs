/*
 * Writes Time Attack values into its text fields and turns the low-fuel and streak objects on or
 * off. The progress line is rebuilt from the phases given to FillProgressBar and the index given
 * to UpdatePhase, so either call order ends with the same text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Time Attack panel: phase, score, fuel, low-fuel warning, streak effects and the mission's
/// phase progress.
/// </summary>
public class TimeAttackUI : MonoBehaviour
{
    [SerializeField]
    private Text _phaseText;

    [SerializeField]
    private Text _scoreText;

    [SerializeField]
    private Text _fuelText;

    [SerializeField]
    private GameObject _lowFuelWarning;

    [SerializeField]
    private GameObject _streakEffects;

    [SerializeField]
    private Text _progressText;

    /// <summary>
    /// Starting empty lets UpdatePhase run before FillProgressBar and write an empty progress line.
    /// </summary>
    private TimeAttackPhase[] _phases = new TimeAttackPhase[0];
    private int _currentPhase;

    public void UpdatePhase(int phase)
    {
        _currentPhase = phase;
        // Phases are counted from 0 and shown from 1: phase 0 shows "PHASE 1".
        _phaseText.text = "PHASE " + (phase + 1);
        ShowProgress();
    }

    /// <summary>
    /// Lays out one progress step per phase of the mission.
    /// </summary>
    public void FillProgressBar(Mission mission)
    {
        _phases = mission.timeAttackPhase;
        ShowProgress();
    }

    private void ShowProgress()
    {
        string progress = "";
        for (int i = 0; i < _phases.Length; i++)
        {
            string step = _phases[i].timeAttackPhaseType.ToString();
            // With phase types X, Y, Z and current phase 1, this builds "X > [Y] > Z". An index
            // outside the array brackets no step.
            progress += (i > 0 ? " > " : "") + (i == _currentPhase ? "[" + step + "]" : step);
        }
        _progressText.text = progress;
    }

    public void resetScore()
    {
        updateScore(0);
    }

    public void updateScore(int score)
    {
        _scoreText.text = score.ToString();
    }

    public void updateTime(float energy, float maxEnergy)
    {
        // Energy keeps one decimal while max uses its default text: energy 7 and max 10 give "FUEL
        // 7.0/10".
        _fuelText.text = "FUEL " + energy.ToString("0.0") + "/" + maxEnergy;
    }

    public void setLowfuel(bool low)
    {
        _lowFuelWarning.SetActive(low);
    }

    public void SetStreakEffects(bool active)
    {
        _streakEffects.SetActive(active);
    }
}
