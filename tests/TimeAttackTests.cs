/*
 * Checks time-attack rounds: the phase cycle of enemies, boss and special, scoring, fuel with
 * pick-ups, overcharge and a full-tank streak, round end by death or an empty tank, and the saved
 * starting phase. Start sets the saved phase and continue flag before the first frame and captures
 * console output so round-end lines can be checked. The other helpers read labels, find cars by
 * player, and drive kills and pick-ups one frame at a time.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TimeAttackTests
{
    // Builds the host's scene, with the saved phase and the mission's continue flag, and runs the
    // first frame (Start and the first spawn). Returns the log.
    static StringWriter Start(int savedPhase = 0, bool continueFromSave = true)
    {
        TestSupport.Reset();
        TimeAttackHostScene.Build();
        SingletonBase<PlayerDataManager>.Instance.PlayerData.TimeAttackInfo.currentPhase = savedPhase;
        SingletonBase<MissionManager>.Instance.Mission.timeAttackContinueFromLastReachedPhase = continueFromSave;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        EngineHost.Frame();
        return log;
    }

    static string Label(string name)
    {
        GameObject label = GameObject.Find(name);
        // GameObject.Find gives null for a missing or inactive object, so a hidden label reads as
        // null.
        return label == null ? null : label.GetComponent<Text>().text;
    }

    static float Fuel()
    {
        // For "FUEL 45.0/45", splitting on space and slash gives "FUEL", "45.0" and "45". Item 1
        // is the current fuel, parsed with the invariant culture so the decimal point reads the
        // same everywhere.
        return float.Parse(Label("Fuel").Split(' ', '/')[1], CultureInfo.InvariantCulture);
    }

    static CarBehavior[] Cars(int player)
    {
        return UnityEngine.Object.FindObjectsOfType<CarBehavior>().Where(c => c.GetPlayer() == player).ToArray();
    }

    static void Hit(CarBehavior car)
    {
        car.Helmet.GetComponent<HelmetBehavior>().KillPlayer();
        // A frame runs after the kill so that callers see its effect, such as the new score or the
        // emptied enemy list.
        EngineHost.Frame();
    }

    // Drives the player's car onto the fuel can's spot for a frame, then back to the start for one.
    static void Collect()
    {
        Transform car = Cars(1)[0].transform;
        car.position = GameObject.Find("ItemSpawn").transform.position;
        EngineHost.Frame();
        car.position = Vector3.zero;
        EngineHost.Frame();
    }

    [Fact]
    public void RoundScoresEnemyKillsAndAdvancesThePhase()
    {
        Start();
        Assert.Equal("PHASE 1", Label("Phase"));
        Assert.Equal("[Enemies] > Boss > Special", Label("PhaseProgress"));
        CarBehavior first = Assert.Single(Cars(2));
        Assert.Equal(CarID.Pickup, (CarID)first.id);

        Hit(first);
        Assert.Equal("100", Label("Score"));
        Assert.Empty(Cars(2));
        // With the field empty the next enemy comes after a quarter second, in the pool's order.
        EngineHost.Run(0.3f);
        CarBehavior second = Assert.Single(Cars(2));
        Assert.Equal(CarID.Van, (CarID)second.id);
        Hit(second);
        EngineHost.Run(0.3f);
        Hit(Assert.Single(Cars(2)));
        Assert.Equal("300", Label("Score"));
        Assert.Equal("PHASE 1", Label("Phase"));

        // Three kills at 100 each finish the enemy phase, but the label changes only about a
        // second later.
        EngineHost.Run(1.1f);
        Assert.Equal("PHASE 2", Label("Phase"));
        Assert.Equal("Enemies > [Boss] > Special", Label("PhaseProgress"));
    }

    [Theory]
    [InlineData(28f, false)]
    [InlineData(20f, true)]
    public void PickUpAddsFuelAndOverchargesAboveHalfTheTank(float wait, bool overcharge)
    {
        Start();
        // A longer wait burns more fuel, and the two waits put before + 20 on either side of 22.5,
        // half the 45 tank. For example, 10 before gives 30, while 30 before gives 22.5 + 27.5 ×
        // 0.75 = 43.125.
        EngineHost.Run(wait);
        float before = Fuel();
        Collect();
        // Below 22.5 the can's 20 count in full; above it they count three quarters.
        float expected = overcharge ? 22.5f + (before + 20 - 22.5f) * 0.75f : before + 20;
        Assert.Equal(expected, Fuel(), 0.1f);
    }

    [Fact]
    public void FullTankStartsAStreakThatFreezesFuelAndShieldsThePlayer()
    {
        StringWriter log = Start();
        CarBehavior player = Cars(1)[0];
        Collect();
        // The first can fills the tank to 45 with no streak. A second can picked up at full
        // briefly pauses the game (time scale 0) before the streak effects appear.
        Assert.Equal(45f, Fuel(), 0.1f);
        Assert.Null(GameObject.Find("StreakEffects"));
        EngineHost.Run(0.3f);
        Collect();
        Assert.Equal(0f, Time.timeScale);

        EngineHost.Run(0.5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(GameObject.Find("StreakEffects"));
        // During the streak a hit does not end the round, and five seconds later the tank still
        // reads full.
        Hit(player);
        EngineHost.Run(5);
        Assert.Equal("FUEL 45.0/45", Label("Fuel"));

        // After 12 seconds the tank drops to the overcharge line; the shield lasts 1.2 s longer.
        EngineHost.Run(7);
        Assert.Null(GameObject.Find("StreakEffects"));
        Assert.InRange(Fuel(), 22f, 22.5f);
        Hit(player);
        Assert.DoesNotContain("Round end", log.ToString());
        EngineHost.Run(1.3f);
        Hit(player);
        Assert.Contains("reason=died", log.ToString());
    }

    [Fact]
    public void EmptyTankEndsTheRoundWithTimeoutAndKeepsTheScore()
    {
        StringWriter log = Start();
        Hit(Cars(2)[0]);
        EngineHost.Run(24.5f);
        Assert.Null(GameObject.Find("LowFuelWarning"));
        EngineHost.Run(1);
        Assert.Equal("LOW FUEL!", Label("LowFuelWarning"));

        EngineHost.Run(5);
        Assert.Contains("Round end lose", log.ToString());
        Assert.Contains("reason=timeout", log.ToString());
        Assert.Contains("total_score=100", log.ToString());
        // The fuel label is unchanged a second after the end, so the tank stops draining once the
        // round is over.
        string fuel = Label("Fuel");
        EngineHost.Run(1);
        Assert.Equal(fuel, Label("Fuel"));
        // The round's score is also written to playerdata.json in the persistent data folder.
        string save = File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerdata.json"));
        Assert.Equal(100, JsonUtility.FromJson<PlayerData>(save).TimeAttackInfo.score);
    }

    [Fact]
    public void BossPhaseSendsMinionsAndEndsOnlyOnTheBossKill()
    {
        // The saved phase is zero-based: 1 starts the boss phase, shown as PHASE 2.
        Start(1);
        Assert.Equal("PHASE 2", Label("Phase"));
        CarBehavior boss = Assert.Single(Cars(2));
        Assert.Equal(CarID.Truck, (CarID)boss.id);
        EngineHost.Run(3.1f);
        CarBehavior minion = Assert.Single(Cars(2), c => c != boss);
        Assert.Equal(CarID.Jeep, (CarID)minion.id);

        Hit(minion);
        EngineHost.Run(1.5f);
        // The Jeep minion scores 50 and does not end the boss phase; the boss kill adds 500 more.
        Assert.Equal("50", Label("Score"));
        Assert.Equal("PHASE 2", Label("Phase"));

        Hit(boss);
        Assert.Equal("550", Label("Score"));
        EngineHost.Run(1.1f);
        Assert.Equal("PHASE 3", Label("Phase"));
    }

    [Fact]
    public void SpecialPhaseScoresSurvivalThenLoopsBack()
    {
        Start(2);
        Assert.Equal("SURVIVE THE STORM!", Label("Warning"));
        // Surviving the special phase clears its warning and scores 300.
        EngineHost.Run(6.2f);
        Assert.Null(GameObject.Find("Warning"));
        Assert.Equal("300", Label("Score"));
        Assert.Equal("PHASE 3", Label("Phase"));

        // Past the last phase the mission's loop-back of 2 leads to the boss phase again.
        EngineHost.Run(0.5f);
        Assert.Equal("PHASE 2", Label("Phase"));
        Assert.Equal(CarID.Truck, (CarID)Assert.Single(Cars(2)).id);
    }

    // Death during the special phase, or in the second before the next phase, ends the run for good.
    [Theory]
    [InlineData(1f)]
    [InlineData(6f)]
    public void DeathAroundASpecialPhaseStopsThePhases(float wait)
    {
        StringWriter log = Start(2);
        EngineHost.Run(wait);
        Hit(Cars(1)[0]);
        Assert.Contains("reason=died", log.ToString());
        string fuel = Label("Fuel"), score = Label("Score");
        // After the death, score, fuel and phase stay fixed for 8 s, past the point where the
        // loop-back would have come.
        EngineHost.Run(8);
        Assert.Equal(score, Label("Score"));
        Assert.Equal("PHASE 3", Label("Phase"));
        Assert.Equal(fuel, Label("Fuel"));
    }

    [Theory]
    [InlineData(true, "PHASE 3")]
    [InlineData(false, "PHASE 1")]
    public void SavedPhaseIsWhereTheRunStartsWhenTheMissionSaysSo(bool continueFromSave, string phase)
    {
        // With continuation on, the run starts at the saved phase (index 2, PHASE 3); with it off,
        // it starts from PHASE 1 whatever was saved.
        Start(2, continueFromSave);
        Assert.Equal(phase, Label("Phase"));
    }
}
