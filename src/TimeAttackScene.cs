/*
 * Runs the time attack mode: the player's car loses energy over time, refills it from fuel
 * pickups, and plays through a list of configured phases. Each phase spawns a wave of enemy cars,
 * a boss with minions, or a series of scripted special objects. RestartRound sets everything up.
 * Update then drives a small state machine that calls the update for the current phase type,
 * detects when a phase ends and starts PrepareNewPhase to move to the next one. Filling energy
 * past the maximum starts a streak coroutine that pauses the drain and makes the player immune.
 * HandleHits turns enemy helmet hits into score and a player hit into the end of the round, and
 * the counters gathered along the way are sent with the closing analytics event.
 */
using Firebase.Analytics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TimeAttack.Mechanics;

public class TimeAttackScene : BaseScene
{
    // Gameplay
    int timeAttackScore;
    /// <summary>
    /// Energy counts seconds of drain. It falls by one per second of game time outside a streak, so
    /// the start value of 30 lasts 30 seconds without pickups. Any pickup that would push energy
    /// past 45 clamps it and starts a streak.
    /// </summary>
    float maxEnergy = 45;
    float energyFromPickup = 20;
    float startEnergy = 30;
    float energy;
    float oldEnergy;
    /// <summary>
    /// The low-fuel warning toggles only when energy crosses this value between two frames; see
    /// EnergyUpdate.
    /// </summary>
    float lowEnergyThreshold = 5;
    /// <summary>
    /// Fraction of maxEnergy above which pickups are scaled down. With 45 and 0.5 the boundary is
    /// 22.5.
    /// </summary>
    float overchargeThreshold = 0.5f;
    /// <summary>
    /// Scale applied to the part of a pickup that lands above the boundary. It is multiplied by
    /// multiplierDecreasePerStreak after each streak, so later streaks take more pickups, and it is
    /// restored from overchargeAreaMultiplierDefault on restart.
    /// </summary>
    float overchargeAreaMultiplier = 0.75f;
    float streakDuration = 12;
    float multiplierDecreasePerStreak = 0.9f;
    /// <summary>
    /// A negative value means not captured yet. The first ResetTimeAttackSettings call stores the
    /// starting multiplier here.
    /// </summary>
    float overchargeAreaMultiplierDefault = -1;
    int carDifficulty = 1;
    float spawnTimer;
    GameObject collectableLayout;
    int carLayer;
    private TimeAttackUI timeAttackUI;
    bool streakActive;
    int difficultyThreshold;
    GameObject collectableItem;
    Object streakEffect;
    /// <summary>
    /// Next index into the car pool when a phase spawns enemies in order. It is reset at the start
    /// of every phase.
    /// </summary>
    int spawnCarsInOrderIndex;

    private Coroutine collectibleCoroutine;
    private Coroutine preparePhaseCoroutine;
    private Coroutine doStreakCoroutine;

    // Phases
    private TimeAttackPhase[] timeAttackPhases;
    /// <summary>
    /// PhaseFinished lasts only one frame, because PrepareNewPhase switches the state to
    /// PreparingNextPhase before its first yield.
    /// </summary>
    enum State
    {
        NotStarted,
        Running,
        PhaseFinished,
        PreparingNextPhase,
        TimeAttackFinished
    }
    State state;
    /// <summary>
    /// currentPhase indexes timeAttackPhases and can wrap back through SetPhase. actualPhase counts
    /// every phase played this round without wrapping, and is what analytics report as the stage.
    /// </summary>
    int currentPhase;
    int actualPhase;
    /// <summary>
    /// Sentinel far in the future, so the phase timeout cannot fire until the last enemy or the
    /// boss has spawned and this is set to Time.time.
    /// </summary>
    float timeOutCounter = 9999999;
    int carsNotSpawnedYet;
    bool bossStillAlive;
    bool bossSpawned;
    Coroutine specialPhase;

    // Power
    float defaultPropulsion;
    bool defaultDirection;
    PropulsionForceBehaviour propulsion;
    private CarBehavior p1Car;

    // Analytics
    string gameEndReason = "died";
    /// <summary>
    /// Time from round start until the first streak fully ended. It stays 0 if no streak finished.
    /// </summary>
    float firstStreakTime;
    float firstStreakTimer;
    int streakActivatedCount;
    int streakModeKills;
    float streakModeTimer;
    int spawnedMinionsAmount;
    int minionsKilled;
    int spawnedBossesAmount;
    int bossesKilled;
    int fuelCollectedAmount;
    /// <summary>
    /// These LastStage counters mirror the totals but are cleared at each phase change, so they
    /// describe only the phase that was running when the round ended.
    /// </summary>
    int streakActivatedCountLastStage;
    int streakModeKillsLastStage;
    float streakModeTimerLastStage;
    int spawnedMinionsAmountLastStage;
    int minionsKilledLastStage;
    int spawnedBossesAmountLastStage;
    int bossesKilledLastStage;
    int fuelCollectedAmountLastStage;

    /// <summary>
    /// The order matters: Initialize fetches the UI and phase list that ResetTimeAttackSettings
    /// uses, the player car must be loaded before FindP1Car can find it, and the first phase starts
    /// only after SetPhase has chosen it.
    /// </summary>
    protected override void RestartRound()
    {
        base.RestartRound();

        Initialize();

        ResetTimeAttackSettings();
        timeAttackUI.FillProgressBar(SingletonBase<MissionManager>.Instance.Mission);
        LoadPlayerCar();
        FindP1Car();
        StartTimeAttackPhase(currentPhase);
        collectibleCoroutine = StartCoroutine(PlaceCollectible());
    }

    #region Initialization
    void Initialize()
    {
        // Looked up again on every restart through the Canvas object's GameUI component.
        timeAttackUI = GameObject.Find("Canvas").GetComponent<GameUI>().panelTimeAttackUI.GetComponent<TimeAttackUI>();

        collectableLayout = Level.TimeAttackItemSpawns;
        // Bit mask of the three layers that count as occupying a spot; FindFreeCollectableSpawn
        // uses it.
        carLayer = 1 << LayerMask.NameToLayer("Cars") | 1 << LayerMask.NameToLayer("Helmets") | 1 << LayerMask.NameToLayer("FloatingVehicle");
        streakEffect = Resources.Load("Level Items/killStreakEffect");

        if (SingletonBase<MissionManager>.Instance.Mission != null)
        {
            timeAttackPhases = SingletonBase<MissionManager>.Instance.Mission.timeAttackPhase;
        } else {
            timeAttackPhases = null;
        }

        ResetAnalyticsParameters();
    }

    void ResetAnalyticsParameters()
    {
        firstStreakTime = 0;
        firstStreakTimer = 0;
        gameEndReason = "died";
        streakActivatedCount = 0;
        streakModeKills = 0;
        streakModeTimer = 0;
        spawnedMinionsAmount = 0;
        minionsKilled = 0;
        spawnedBossesAmount = 0;
        bossesKilled = 0;
        fuelCollectedAmount = 0;
        ResetPhaseAnalytics();
    }
    /// <summary>
    /// Loads the player as player 1 at the level's P1 spawn point, with car, helmet and AI flag
    /// taken from MatchSettings.
    /// </summary>
    void LoadPlayerCar()
    {
        int playerCarID = SingletonBase<MatchSettings>.Instance.P1Car;
        int playerHelmetID = SingletonBase<MatchSettings>.Instance.p1Helmet;
        bool aiMode = SingletonBase<MatchSettings>.Instance.p1AIOn;
        LoadCar(playerCarID, playerHelmetID, 1, aiMode, Level.SpawnPositionP1);
    }
    /// <summary>
    /// Keeps the first car in the base cars list whose player number is 1. Streak, death and pickup
    /// code all go through p1Car.
    /// </summary>
    void FindP1Car()
    {
        foreach(CarBehavior car in cars)
        {
            if(car.GetPlayer() == 1)
            {
                p1Car = car;
                break;
            }
        }
    }
    void ResetTimeAttackSettings()
    {
        // On the first call this captures the configured multiplier. On later calls it undoes the
        // per-streak decay from the previous round.
        if(overchargeAreaMultiplierDefault < 0)
        {
            overchargeAreaMultiplierDefault = overchargeAreaMultiplier;
        } else {
            overchargeAreaMultiplier = overchargeAreaMultiplierDefault;
        }
        energy = startEnergy;
        timeAttackScore = 0;
        timeAttackUI.resetScore();
        spawnTimer = 0;
        actualPhase = 0;

        // Continuing resumes at the phase index stored in the saved TimeAttackInfo. Otherwise play
        // starts at phase 0.
        if(SingletonBase<MissionManager>.Instance.Mission.timeAttackContinueFromLastReachedPhase)
        {
            SetPhase(LoadPhaseFromSaveFile());
        } else {
            SetPhase(0);
        }
        
        state = State.NotStarted;
        bossStillAlive = false;
        bossSpawned = false;
        // Ends any streak left over from the previous round, stopping the tracked coroutines
        // first.
        forceStopStreak();
    }
    int LoadPhaseFromSaveFile()
    {
        return SingletonBase<PlayerDataManager>.Instance.PlayerData.TimeAttackInfo.currentPhase;
    }
    #endregion

    #region Updates
    private void Update()
    {
        base.Update();
        if(state == State.Running)
        {
            // spawnTimer counts down in game time; the phase updates spawn a car once it is zero
            // or below.
            spawnTimer -= Time.deltaTime;
            switch(timeAttackPhases[currentPhase].timeAttackPhaseType)
            {
                case Utils.TimeAttackPhaseType.Enemies:       // Enemies phase
                    EnemyPhaseUpdate();
                    break;
                case Utils.TimeAttackPhaseType.Boss:       // Boss phase
                    BossPhaseUpdate();
                    break;
                case Utils.TimeAttackPhaseType.Special:       // Special phase
                    break;
            }
            // Example: with TimeOut 20 and the last enemy spawned at Time.time 100, the phase ends
            // at 120 even if enemies are still alive. A TimeOut of 0 or less disables this.
            if(timeAttackPhases[currentPhase].TimeOut > 0)
            {
                if (Time.time > timeOutCounter + timeAttackPhases[currentPhase].TimeOut)
                { 
                    state = State.PhaseFinished;
                    timeOutCounter = 9999999;
                }
            }
        }
        // Checked after the Running block, so a phase that ends this frame starts its transition
        // in the same frame.
        if (state == State.PhaseFinished)
        {
            preparePhaseCoroutine = StartCoroutine(PrepareNewPhase());
        }
        // Energy drain, the low-fuel warning and the analytics timers all stop once the round is
        // over.
        if (state != State.TimeAttackFinished)
        {
            EnergyUpdate();

            firstStreakTimer += Time.deltaTime;

            if (streakActive)
            {
                streakModeTimer += Time.deltaTime;
                streakModeTimerLastStage += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Waits one second in the PreparingNextPhase state, so Update neither runs a phase nor starts
    /// this coroutine again, then advances and starts the next phase.
    /// </summary>
    IEnumerator PrepareNewPhase()
    {
        state = State.PreparingNextPhase;
        yield return new WaitForSeconds(1.0f);
        actualPhase++;
        // The index is incremented before SetPhase, which may wrap it. The UI then receives the
        // wrapped index.
        SetPhase(currentPhase += 1);
        timeAttackUI.UpdatePhase(currentPhase);
        StartTimeAttackPhase(currentPhase);
        // Per-phase counters are cleared only after the next phase has started, so the one-second
        // pause still counts toward the finished phase.
        ResetPhaseAnalytics();
    }

    void ResetPhaseAnalytics()
    {
        streakActivatedCountLastStage = 0;
        streakModeKillsLastStage = 0;
        streakModeTimerLastStage = 0;
        spawnedMinionsAmountLastStage = 0;
        minionsKilledLastStage = 0;
        spawnedBossesAmountLastStage = 0;
        bossesKilledLastStage = 0;
        fuelCollectedAmountLastStage= 0;
    }

    /// <summary>
    /// Wraps by subtracting the mission's loop-back amount, at least 1, a single time. Example:
    /// with 5 phases and timeAttackLoopBack 2, index 5 becomes 3, so phases 3 and 4 repeat from
    /// then on.
    /// </summary>
    void SetPhase(int value)
    {
        currentPhase = value;
        if (currentPhase >= timeAttackPhases.Length)
        {
            currentPhase -= Mathf.Max(SingletonBase<MissionManager>.Instance.Mission.timeAttackLoopBack, 1);
        }
        timeAttackUI.UpdatePhase(currentPhase);
    }

    /// <summary>
    /// Sets up counters for the phase type and switches to Running. Boss and Enemies phases start
    /// with spawnTimer 0, so their first spawn is attempted on the next Update.
    /// </summary>
    void StartTimeAttackPhase(int value)
    {
        TimeAttackPhase phase = timeAttackPhases[value];
        spawnCarsInOrderIndex = 0;
        timeOutCounter = 9999999;
        switch(phase.timeAttackPhaseType)
        {
            case Utils.TimeAttackPhaseType.Enemies:       // Enemies phase
                carsNotSpawnedYet = phase.enemyAmount;
                spawnTimer = 0;
                break;
            case Utils.TimeAttackPhaseType.Boss:       // Boss phase
                bossStillAlive = true;
                bossSpawned = false;
                spawnTimer = 0;
                break;
            case Utils.TimeAttackPhaseType.Special:       // Special phase
                StopCoroutine(specialCoroutine());
                specialPhase = StartCoroutine(specialCoroutine());
                break;
        }
        state = State.Running;
    }

    /// <summary>
    /// Instantiates the phase's special objects in order under the level. When an object has a
    /// BossComponent, the coroutine waits for its RunComponentsCoroutine to finish before creating
    /// the next object. Objects without that component do not hold up the sequence.
    /// </summary>
    IEnumerator specialCoroutine()
    {
        for (int i = 0; i < timeAttackPhases[currentPhase].timeAttackSpecials.Length; i++)
        {
            var specialObject = Instantiate(timeAttackPhases[currentPhase].timeAttackSpecials[i], Level.transform);
            specialObject.transform.parent = Level.transform;
            RaidBoss.BossComponent specialComponent = specialObject.GetComponent<RaidBoss.BossComponent>();
            if (specialComponent != null)
            {
                yield return specialComponent.RunComponentsCoroutine();
            }
        }
        yield return new WaitForSeconds(0.5f);
        // Marking the phase finished starts PrepareNewPhase. The survival score below lands during
        // its one-second wait, while currentPhase still points at this special phase.
        state = State.PhaseFinished;
        yield return new WaitForSeconds(0.5f);
        if(state != State.TimeAttackFinished)
        {
            AddScore(timeAttackPhases[currentPhase].specialSurvivalScore);
        }
    }

    /// <summary>
    /// The phase ends once every enemy has been spawned and no player-2 car remains in the cars
    /// list.
    /// </summary>
    void EnemyPhaseUpdate()
    {
        if (carsNotSpawnedYet <= 0)
        {
            var playerCarFound = false;

            foreach (var car in cars)
            {
                if (car.GetPlayer() == 2)
                {
                    playerCarFound = true;
                    break;
                }
            }
            if (!playerCarFound)
            {
                state = State.PhaseFinished;
            }
        }

        // Spawning
        if (state == State.Running)
        {
            // With no free spawn point, the spawn is retried after 0.25 s instead of waiting a
            // full spawn interval.
            if (carsNotSpawnedYet > 0 && spawnTimer <= 0)
            {
                var freeSpawns = FindFreeSpawnPositions();
                if (freeSpawns.Count == 0)
                {
                    spawnTimer = 0.25f;
                    return;
                }
                spawnTimer = timeAttackPhases[currentPhase].enemySpawnInterval;
                carsNotSpawnedYet--;
                SpawnEnemyCar(freeSpawns, timeAttackPhases[currentPhase].enemyCars, timeAttackPhases[currentPhase].enemyHelmets);
                // The timeout clock starts only when the last enemy of the wave has spawned.
                if (carsNotSpawnedYet < 1)
                {
                    timeOutCounter = Time.time;
                }
            }
        }
    }
    /// <summary>
    /// Spawns the boss first, then keeps spawning minions every minionSpawnInterval until
    /// HandleHits reports the boss dead, which ends the phase.
    /// </summary>
    void BossPhaseUpdate()
    {
        if (!bossStillAlive)
        {
            state = State.PhaseFinished;
            return;
        }
        
        // Spawning
        if (spawnTimer > 0)
        {
            return;
        }
        if (!bossSpawned)
        {
            var freeSpawns = FindFreeSpawnPositions();
            if (freeSpawns.Count == 0)
            {
                spawnTimer = 0.25f;
                return;
            }
            // The first minion waits a full minion interval after the boss appears.
            spawnTimer = timeAttackPhases[currentPhase].minionSpawnInterval;
            SpawnEnemyCar(freeSpawns, new CarID[] { timeAttackPhases[currentPhase].bossCar }, new HelmetID[] { timeAttackPhases[currentPhase].bossHelmet }, TimeAttackEnemyType.Boss);
            bossSpawned = true;
            bossStillAlive = true;
            timeOutCounter = Time.time;
            spawnedBossesAmount++;
            spawnedBossesAmountLastStage++;
        } else {
            // Get free positions
            var freeSpawns = FindFreeSpawnPositions();
            if (freeSpawns.Count == 0)
            {
                spawnTimer = 0.25f;
                return;
            }
            // An interval of 0.1 or less turns minions off for this phase.
            if (timeAttackPhases[currentPhase].minionSpawnInterval > 0.1f)
            {
                spawnTimer = timeAttackPhases[currentPhase].minionSpawnInterval;
                SpawnEnemyCar(freeSpawns, timeAttackPhases[currentPhase].minionCars, timeAttackPhases[currentPhase].minionHelmets, TimeAttackEnemyType.Minion);
            }
        }
    }

    /// <summary>
    /// Called every frame until the round is over. It drains energy only outside a streak and
    /// pushes the value to the UI.
    /// </summary>
    void EnergyUpdate()
    {
        if (!streakActive)
        {
            energy -= Time.deltaTime;
        }
        timeAttackUI.updateTime(energy, maxEnergy);

        // oldEnergy from the last frame turns this into a crossing test. Example: 5.01 to 4.99
        // turns the warning on once. A frame landing exactly on 5 satisfies neither test.
        if (energy < lowEnergyThreshold && oldEnergy > lowEnergyThreshold)
        {
            timeAttackUI.setLowfuel(true);
        }

        if (energy > lowEnergyThreshold && oldEnergy < lowEnergyThreshold)
        {
            timeAttackUI.setLowfuel(false);
        }

        // Kills the player through the helmet. The timeout reason is stored for the analytics
        // event that handlePlayerDeath sends.
        if (energy < 0)
        {
            KillPlayer();
            gameEndReason = "timeout";
        }

        oldEnergy = energy;
    }
    void KillPlayer()
    {
        p1Car.Helmet.GetComponent<HelmetBehavior>().KillPlayer();
    }

    #endregion

    /// <summary>
    /// Spawns one AI car as player 2 at a random free position, picks its car and helmet from the
    /// given pools, and tags it with the enemy type and the kill score for the current phase.
    /// </summary>
    void SpawnEnemyCar(List<Vector3> positions, CarID[] carPool, HelmetID[] helmetPool, TimeAttackEnemyType type = TimeAttackEnemyType.Normal)
    {
        var spawnPosition = positions[Random.Range(0, positions.Count)];
        var carID = CarID.None;
        if(carPool.Length > 0)
        {
            if(timeAttackPhases[currentPhase].spawnEnemiesInOrder == true)
            {
                // In-order spawning cycles through the pool. Example: with 3 cars the picks go 0,
                // 1, 2, 0, 1, and so on. The index starts again at 0 each phase.
                if (spawnCarsInOrderIndex >= carPool.Length)
                {
                    spawnCarsInOrderIndex = 0;
                }
                carID = carPool[spawnCarsInOrderIndex];
                spawnCarsInOrderIndex++;
            } else {
                carID = carPool[Random.Range(0, carPool.Length)];
            }
            
        }
        var helmetID = 0;
        if (helmetPool.Length > 0)
        {
            helmetID = (int)helmetPool[Random.Range(0, helmetPool.Length)];
            // A helmet pool entry of -1 is loaded as helmet 0.
            if(helmetID == -1)
            {
                helmetID = 0;
            }
        }
        

        var spawnedCar = LoadCar((int)carID, helmetID, 2, true, spawnPosition);

        // Custom properties of TA enemies
        var enemyProps = new TimeAttackCarProperties();
        enemyProps.type = type;
        switch(type)
        {
            case TimeAttackEnemyType.Normal:
                enemyProps.score = timeAttackPhases[currentPhase].killScore;
                break;
            case TimeAttackEnemyType.Minion:
                enemyProps.score = timeAttackPhases[currentPhase].minionKillScore;
                break;
            case TimeAttackEnemyType.Boss:
                enemyProps.score = timeAttackPhases[currentPhase].bossKillScore;
                break;
        }
        spawnedCar.TimeAttackProperties = enemyProps;

        Instantiate(Resources.Load("Level Items/CarSpawnEffect_Red"), spawnPosition, Quaternion.identity);
        // Any spawned car whose ID differs from the phase's boss car counts as a minion, including
        // cars spawned in Enemies phases.
        if (carID != timeAttackPhases[currentPhase].bossCar)
        {
            spawnedMinionsAmount++;
            spawnedMinionsAmountLastStage++;
        }
    }

    /// <summary>
    /// Polls every 0.25 s until a spawn point is free, then places a single fuel pickup under the
    /// level.
    /// </summary>
    IEnumerator PlaceCollectible()
    {
        var prefab = Resources.Load("Level Items/FuelPickUp");
        GameObject spawn = FindFreeCollectableSpawn();

        while (spawn == null)
        {
            yield return new WaitForSeconds(0.25f);
            spawn = FindFreeCollectableSpawn();
        }

        collectableItem = (GameObject)Instantiate(prefab, spawn.transform.position, Quaternion.identity);
        collectableItem.transform.parent = Level.gameObject.transform;
    }

    /// <summary>
    /// A spawn point counts as free when no car, helmet or floating-vehicle collider lies within
    /// radius 50, or when none of those colliders has player 1's CarBehavior on its parent. Enemy
    /// cars nearby therefore do not block a pickup; only the player does. Returns a random free
    /// point, or null when there is none.
    /// </summary>
    GameObject FindFreeCollectableSpawn()
    {
        var freeSpawns = new List<GameObject>();
        foreach (Transform spawnPosition in collectableLayout.transform)
        {
            var hitResults = Physics2D.OverlapCircleAll(spawnPosition.position, 50, carLayer);
            if (hitResults.Length == 0)
            {
                freeSpawns.Add(spawnPosition.gameObject);
                continue;
            }
            bool player = false;
            foreach (var hit in hitResults)
            {
                if (hit.transform.parent != null)
                {
                    CarBehavior otherBehavior = hit.transform.parent.GetComponent<CarBehavior>();
                    if (otherBehavior != null)
                    {
                        if (otherBehavior.GetPlayer() == 1)
                        {
                            player = true;
                            break;
                        }
                    }
                }
            }
            if (!player)
            {
                freeSpawns.Add(spawnPosition.gameObject);
            }
        }
        if (freeSpawns.Count == 0)
        {
            return null;
        }
        return freeSpawns[Random.Range(0, freeSpawns.Count)];
    }

    /// <summary>
    /// Outside a streak a new pickup is queued right away. During a streak doStreak queues one when
    /// it ends.
    /// </summary>
    public override void ItemCollected(GameObject item)
    {
        addEnergy();
        if (!streakActive)
        {
            collectibleCoroutine = StartCoroutine(PlaceCollectible());
        }
        fuelCollectedAmount++;
        fuelCollectedAmountLastStage++;
    }

    /// <summary>
    /// Pickups are ignored during a streak and after the round is over.
    /// </summary>
    void addEnergy()
    {
        if (streakActive || state == State.TimeAttackFinished)
        {
            return;
        }
        var colorThreshold = maxEnergy * overchargeThreshold;

        // Example with the defaults (boundary 22.5, multiplier 0.75). At energy 0 a pickup gives
        // the full 20. At energy 10, the 7.5 above the boundary is scaled, giving 22.5 + 5.625 =
        // 28.125. At energy 30, all 20 is scaled, reaching exactly 45 with no streak. At energy 31
        // the total passes 45.
        if (energy + energyFromPickup < colorThreshold)
        {
            energy += energyFromPickup;
        }
        else {
            // Calculate overcharge
            float over = Mathf.Min(energy + energyFromPickup - colorThreshold, energyFromPickup);
            // Reset to Threshold if needed
            energy = Mathf.Max(energy, colorThreshold);
            // Add Overcharge
            energy += over * overchargeAreaMultiplier;
            // Exceeding the cap clamps energy to 45, shrinks the multiplier (0.75 becomes 0.675),
            // and starts a streak.
            if (energy > maxEnergy)
            {
                energy = maxEnergy;
                overchargeAreaMultiplier *= multiplierDecreasePerStreak;
                doStreakCoroutine = StartCoroutine(doStreak());
            }
        }
    }

    /// <summary>
    /// Freezes the game for about 0.44 s of real time while four beeps play. It then speeds the
    /// player's tyres by 1.66 and gives immunity for streakDuration seconds, the last 2 of them
    /// blinking. After that it resets energy to the boundary and keeps immunity for another 1.2 s.
    /// </summary>
    IEnumerator doStreak()
    {
        streakActive = true;

        Instantiate(Resources.Load("Level Items/SlowStrike"), p1Car.Body.transform.position - new Vector3(0, 0, -30), Quaternion.identity, Level.transform);
        Camera.main.transform.GetComponent<CameraPerlinShake>().shakeScreen();
        float oldTimeScale = 1;
        Time.timeScale = 0;

        for (int i = 0; i < 4; i++)
        {
            SingletonBase<AudioManager>.Instance.PlayRandomFXOneShot(new string[] { "mine_beep" });
            // Realtime waits are required here because timeScale is 0 and scaled waits would never
            // finish.
            yield return new WaitForSecondsRealtime(0.11f);
        }
        SingletonBase<AudioManager>.Instance.PlayRandomFXOneShot(new string[] { "Jaws Bite" });

        Time.timeScale = oldTimeScale;
        var oldCarAngularVelocity = p1Car.tyreAngularVelocity;
        p1Car.tyreAngularVelocity = p1Car.tyreAngularVelocity * 1.66f;
        var streakEffectGo = (GameObject)Instantiate(streakEffect, p1Car.Body.transform.position, Quaternion.identity);
        streakEffectGo.transform.parent = p1Car.Body.transform;
        timeAttackUI.SetStreakEffects(true);

        p1Car.Helmet.GetComponent<HelmetBehavior>().SetImmunity(true);

        // With streakDuration 12 this waits 10 s, and the blink below adds the remaining 2.
        yield return new WaitForSeconds(streakDuration-2);

        streakEffectGo.GetComponent<Animator>().SetBool("blink", true);
        yield return new WaitForSeconds(2);

        // Energy restarts at maxEnergy times overchargeThreshold, 22.5 with the defaults.
        energy = maxEnergy * overchargeThreshold;
        p1Car.tyreAngularVelocity = oldCarAngularVelocity;
        streakEffectGo.GetComponent<ParticleSystem>().Stop();
        timeAttackUI.SetStreakEffects(false);
        yield return new WaitForSeconds(1.2f);

        p1Car.Helmet.GetComponent<HelmetBehavior>().SetImmunity(false);
        streakActive = false;

        // firstStreakTime is recorded when the first streak ends, not when it starts.
        if (streakActivatedCount == 0)
        {
            firstStreakTime = firstStreakTimer;
        }
        streakActivatedCount++;
        streakActivatedCountLastStage++;

        collectibleCoroutine = StartCoroutine(PlaceCollectible());
    }

    /// <summary>
    /// Stops all tracked coroutines, then clears immunity and streak visuals. p1Car can still be
    /// null here on the first round, because ResetTimeAttackSettings runs before FindP1Car.
    /// </summary>
    void forceStopStreak()
    {
        StopCoroutines();
        if(p1Car != null)
        {
            p1Car.Helmet.GetComponent<HelmetBehavior>().SetImmunity(false);
        }
        streakActive = false;
        timeAttackUI.SetStreakEffects(false);
    }

    void AddPropulsionModuleToPlayerCar()
    {
        foreach (CarBehavior car in cars)
        {
            if(car.GetPlayer() == 1)
            {
                propulsion = car.Body.gameObject.GetComponent<PropulsionForceBehaviour>();
                if (propulsion == null)
                {
                    propulsion = car.Body.gameObject.AddComponent<PropulsionForceBehaviour>();
                    propulsion.propulsionForce = 0;
                }
                else {
                    defaultPropulsion = propulsion.propulsionForce;
                    defaultDirection = propulsion.UsePropulsionToBothDirections;
                }
            }
        }
    }

    void handlePlayerDeath()
    {
        // Cleared first so that HandleHits does not run the death handling again on a later frame.
        _helmet1Hit = false;
        // Setting the state to TimeAttackFinished here stops fuel drain, scoring and pickup
        // refills for the rest of the round; the phase coroutines are stopped so none revives it.
        var explosion = (GameObject)Instantiate(Resources.Load("Level Items/PlayerDeathShockWave"), p1Car.Helmet.transform.position, Quaternion.identity);
        explosion.transform.parent = Level.transform;
        state = State.TimeAttackFinished;
        StopCoroutines();
        if (streakActive)
        {
            forceStopStreak();
        }
        Camera.main.transform.GetComponent<CameraPerlinShake>().shakeScreen();
        Destroy(collectableItem);

        // Analytics
        var taInfo = SingletonBase<PlayerDataManager>.Instance.PlayerData.TimeAttackInfo;
        // total_score adds this round's score to the score saved in TimeAttackInfo, and
        // time_attack_stage uses the unwrapped actualPhase. Every value is sent as a string.
        var eventProps = new List<KeyValuePair<string, object>> {
            
            new KeyValuePair<string,object>( "first_streak_time",firstStreakTime.ToString()),
            new KeyValuePair<string,object>( "reason",gameEndReason),
            new KeyValuePair<string,object>( "total_score",(taInfo.score+timeAttackScore).ToString()),
            new KeyValuePair<string,object>( "time_attack_stage",actualPhase.ToString()),
            new KeyValuePair<string,object>( "streak_modes",streakActivatedCount.ToString()),
            new KeyValuePair<string,object>( "streak_mode_kills",streakModeKills.ToString()),
            new KeyValuePair<string,object>( "streak_mode_duration",streakModeTimer.ToString()),
            new KeyValuePair<string,object>( "minions_spawned",spawnedMinionsAmount.ToString()),
            new KeyValuePair<string,object>( "minions_killed",minionsKilled.ToString()),
            new KeyValuePair<string,object>( "bosses_spawned",spawnedBossesAmount.ToString()),
            new KeyValuePair<string,object>( "bosses_killed",bossesKilled.ToString()),
            new KeyValuePair<string,object>( "fuel_collected",fuelCollectedAmount.ToString()),

             //Time attack specific
              new KeyValuePair<string,object>( "streak_modes_last_stage",streakActivatedCountLastStage.ToString()),
            new KeyValuePair<string,object>( "streak_mode_kills_last_stage",streakModeKillsLastStage.ToString()),
            new KeyValuePair<string,object>( "streak_mode_duration_last_stage",streakModeTimerLastStage.ToString()),
            new KeyValuePair<string,object>( "minions_spawned_last_stage",spawnedMinionsAmountLastStage.ToString()),
            new KeyValuePair<string,object>( "minions_killed_last_stage",minionsKilledLastStage.ToString()),
            new KeyValuePair<string,object>( "bosses_spawned_last_stage",spawnedBossesAmountLastStage.ToString()),
            new KeyValuePair<string,object>( "bosses_killed_last_stage",bossesKilledLastStage.ToString()),
            new KeyValuePair<string,object>( "fuel_collected_last_stage",fuelCollectedAmountLastStage.ToString()),

        };

        EndRound(true, "lose", eventProps);
    }

    /// <summary>
    /// A player hit ends the round. Each hit enemy helmet is scored, counted and removed, even
    /// after the round has ended.
    /// </summary>
    protected override void HandleHits()
    {
        if (_helmet1Hit)
        {
            handlePlayerDeath();
        }
        if (_aiHelmetsHit.Count > 0)
        {
            GameObject score;
            foreach (GameObject helmet in _aiHelmetsHit)
            {
                var enemyCar = helmet.transform.parent.gameObject;
                var enemyProps = enemyCar.GetComponent<CarBehavior>().TimeAttackProperties;
                // A boss kill counts only while the current phase is a Boss phase, and only for
                // cars tagged with the Boss type.
                if (timeAttackPhases[currentPhase].timeAttackPhaseType == Utils.TimeAttackPhaseType.Boss)
                {
                    if(enemyProps.type == TimeAttackEnemyType.Boss)
                    {
                        bossStillAlive = false;
                        bossesKilled++;
                        bossesKilledLastStage++;
                    }
                }
                // Score, kill counters and the overhead score popup are skipped once the round is
                // over, but the car is still removed.
                if(state != State.TimeAttackFinished)
                {
                    AddScore(enemyProps.score);
                    if (streakActive)
                    {
                        streakModeKills++;
                        streakModeKillsLastStage++;
                    }
                    // Minion kills are recognised by the car ID differing from the phase's boss
                    // car, matching how SpawnEnemyCar counts spawns.
                    if (enemyCar.GetComponent<CarBehavior>().id != (int)timeAttackPhases[currentPhase].bossCar)
                    {
                        minionsKilled++;
                        minionsKilledLastStage++;
                    }
                    // Spawn score over hit enemy's head
                    score = (GameObject)Instantiate(Resources.Load("Level Items/TimeAttackOverHeadScore"), helmet.transform.position, Quaternion.identity);
                    score.transform.parent = Level.transform;
                    score.transform.Find("Text").GetComponent<Text>().text = enemyProps.score + "";
                }
                
                RemoveCar(enemyCar);
            }
            // When a single car is left in the list, the next spawn is pulled forward to 0.25 s.
            if(cars.Count == 1)
            {
                spawnTimer = 0.25f;
            }
            
            SingletonBase<AudioManager>.Instance.PlayRandomFXOneShot(new string[] { "Crowd_Goal_01", "Crowd_Goal_02", "Crowd_Miss_01", "Crowd_Miss_02", "CrowdSad" }, 0.3f);
        }
    }

    /// <summary>
    /// Also copies the total into the base scene's _playerScore.
    /// </summary>
    void AddScore(int value)
    {
        timeAttackScore += value;
        timeAttackUI.updateScore(timeAttackScore);
        _playerScore = timeAttackScore;
    }

    /// <summary>
    /// Filters the level's free spawn positions against the car, helmet and floating-vehicle
    /// layers. Level.allowSpawningAbovePlayer selects the test shape.
    /// </summary>
    List<Vector3> FindFreeSpawnPositions()
    {
        List<Vector3> freePositions = new List<Vector3>();
        var layerMask = 1 << LayerMask.NameToLayer("Cars") | 1 << LayerMask.NameToLayer("Helmets") | 1 << LayerMask.NameToLayer("FloatingVehicle");

        var positions = Level.GetFreeSpawnPositions();

        foreach (Vector3 position in positions)
        {
            if(Level.allowSpawningAbovePlayer)
            {
                var hits = Physics2D.OverlapCircleAll(position, 50, layerMask);
                if (hits.Length == 0)
                {
                    freePositions.Add(position);
                }
            } else {
                // This box runs from 30 above the point to 1500 below it and is 60 wide, so a spot
                // is rejected if anything is in the column beneath it.
                var hits = Physics2D.OverlapAreaAll(new Vector2(position.x - 30, position.y + 30), new Vector2(position.x + 30, position.y - 1500), layerMask);
                if (hits.Length == 0)
                {
                    freePositions.Add(position);
                }
            }
        }
        
        return freePositions;
    }

    void KillAllRedCars()
    {
        foreach(CarBehavior car in cars)
        {
            if(car.GetPlayer() == 2)
            {
                car.Helmet.GetComponent<HelmetBehavior>().KillPlayer();
            }
        }
    }

    /// <summary>
    /// The handles are null until each coroutine has first been started, hence the checks.
    /// </summary>
    void StopCoroutines()
    {
        if(collectibleCoroutine != null)
        {
            StopCoroutine(collectibleCoroutine);
        }
        if (doStreakCoroutine != null)
        {
            StopCoroutine(doStreakCoroutine);
        }
        if(specialPhase != null)
        {
            StopCoroutine(specialPhase);
        }
        if(preparePhaseCoroutine != null)
        {
            StopCoroutine(preparePhaseCoroutine);
        }
     
    }
}
