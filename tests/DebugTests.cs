/*
 * Checks the debug scene's player-two input readout and its spawn and clear controls, plus how
 * promotion infos are numbered for each manager.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DebugTests
{
    [Fact]
    public void TestInputShowsPlayerTwoAxisAndButton()
    {
        TestSupport.Reset();
        DebugScene.Build();
        Input.SetAxis(GameUI.P2HorizontalVirtualAxisName, -1f);
        // The button is read under the same virtual axis name, and the label shows both readings
        // on two lines.
        Input.SetButton(GameUI.P2HorizontalVirtualAxisName, true);
        EngineHost.Frame();
        Assert.Equal("Axis: -1\nButton:True", GameObject.Find("InputText").GetComponent<Text>().text);
    }

    [Fact]
    public void KeysJAndKCreateObjectsAndClearSceneDestroysThem()
    {
        TestSupport.Reset();
        DebugScene.Build();
        Input.SetKeyDown(KeyCode.J);
        EngineHost.Frame();
        Input.SetKeyDown(KeyCode.K);
        EngineHost.Frame();
        // The J and K presses, each with its own frame, together must give ten clones and ten
        // GameObjectComponentToAdd; the test does not split them by key.
        Assert.Equal(10, Object.FindObjectsOfType<Transform>().Count(t => t.name == "TestCube(Clone)"));
        Assert.Equal(10, Object.FindObjectsOfType<GameObjectComponentToAdd>().Length);
        Assert.StartsWith("elapsed time: ", GameObject.Find("TimeText").GetComponent<Text>().text);

        GameObject.Find("ClearButton").GetComponent<Button>().onClick.Invoke();
        // Unity destroys objects at the end of the frame, so a frame must run before the scene is
        // searched.
        EngineHost.Frame();
        Assert.Empty(Object.FindObjectsOfType<Transform>().Where(t => t.name == "TestCube(Clone)"));
        Assert.Empty(Object.FindObjectsOfType<GameObjectComponentToAdd>());
    }

    [Fact]
    public void PromotionIdsCountFromOneForEachManager()
    {
        // No reset is needed because these are plain objects; the second manager starting at 1
        // after the first issued three shows each keeps its own counter.
        PromotionManager first = new PromotionManager();
        PromotionManager second = new PromotionManager();
        Assert.Equal(new[] { 1, 2, 3 }, new[] { first.CreateInfo().Id, first.CreateInfo().Id, first.CreateInfo().Id });
        Assert.Equal(1, second.CreateInfo().Id);
    }
}
