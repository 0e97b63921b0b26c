using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The debug components: TestInput with its "InputText" and an EventSystem, and GameobjectTest making
/// 10 copies of the "Debug/TestCube" prefab (key J) or 10 plain objects (key K), with its "TimeText"
/// and a "ClearButton" wired to ClearScene.
/// </summary>
public static class DebugScene
{
    [HostScene("debug")]
    public static void Build()
    {
        Managers.Create();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject input = new GameObject("TestInput");
        Inspector.Add<TestInput>(input, "inputName", Managers.Child(input, "InputText").AddComponent<Text>());
        GameObject test = new GameObject("GameobjectTest");
        GameobjectTest gameobjectTest = Inspector.Add<GameobjectTest>(test, "prefab", Resources.Load<GameObject>("Debug/TestCube"),
            "timeText", Managers.Child(test, "TimeText").AddComponent<Text>(), "amount", 10);
        Button clear = new GameObject("ClearButton").AddComponent<Button>();
        clear.onClick.AddListener(gameobjectTest.ClearScene);
    }
}
