using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Time Attack game scene: camera, canvas with the Time Attack panel, the level with its spawn
/// points, the cars' parent and the scene script, with the player's car and the Time Attack mission.
/// </summary>
public static class TimeAttackHostScene
{
    [HostScene("timeattack")]
    public static void Build()
    {
        Managers.Create();
        MatchSettings match = Object.FindObjectOfType<MatchSettings>();
        match.SetP1Cars(new int[] { (int)CarID.Buggy });
        match.p1Helmet = (int)HelmetID.Cap;
        Object.FindObjectOfType<MissionManager>().Mission = Resources.Load<Mission>("TimeAttackMission");

        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraPerlinShake>();

        GameObject canvas = new GameObject("Canvas");
        GameObject panel = Child(canvas, "TimeAttackPanel", Vector3.zero);
        canvas.AddComponent<GameUI>().panelTimeAttackUI = panel;
        TimeAttackUI ui = panel.AddComponent<TimeAttackUI>();
        Inspector.Set(ui, "_phaseText", Label(panel, "Phase", ""));
        Inspector.Set(ui, "_scoreText", Label(panel, "Score", ""));
        Inspector.Set(ui, "_fuelText", Label(panel, "Fuel", ""));
        Inspector.Set(ui, "_progressText", Label(panel, "PhaseProgress", ""));
        GameObject lowFuel = Label(panel, "LowFuelWarning", "LOW FUEL!").gameObject;
        lowFuel.SetActive(false);
        Inspector.Set(ui, "_lowFuelWarning", lowFuel);
        GameObject streak = Label(panel, "StreakEffects", "STREAK! FUEL FROZEN").gameObject;
        streak.SetActive(false);
        Inspector.Set(ui, "_streakEffects", streak);

        // The player starts in the middle of the floor, the enemies drop in from above on either side
        // and the fuel can lies to the player's right.
        GameObject levelObject = new GameObject("Level");
        Level level = levelObject.AddComponent<Level>();
        Inspector.Set(level, "_spawnP1", Child(levelObject, "SpawnP1", Vector3.zero).transform);
        GameObject enemySpawns = Child(levelObject, "EnemySpawns", Vector3.zero);
        Inspector.Set(level, "_enemySpawns", new Transform[] { Child(enemySpawns, "SpawnLeft", new Vector3(-300, 400, 0)).transform, Child(enemySpawns, "SpawnRight", new Vector3(300, 400, 0)).transform });
        level.TimeAttackItemSpawns = Child(levelObject, "ItemSpawns", Vector3.zero);
        Child(level.TimeAttackItemSpawns, "ItemSpawn", new Vector3(200, 0, 0));
        Child(levelObject, "Cars", Vector3.zero);

        new GameObject("TimeAttackScene").AddComponent<TimeAttackScene>();
    }

    private static GameObject Child(GameObject parent, string name, Vector3 position)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.position = position;
        return child;
    }

    private static Text Label(GameObject parent, string name, string text)
    {
        Text label = Child(parent, name, Vector3.zero).AddComponent<Text>();
        label.text = text;
        return label;
    }
}
