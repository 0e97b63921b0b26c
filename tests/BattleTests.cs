/*
 * Covers the battle lobby. EnterAndOpenDoors builds the scene and runs 1.3 simulated seconds,
 * after which the first three deck slots are open and the fourth is not. Taps invoke a button's
 * onClick directly, and results are read from the deck and helmet buttons, the opponent name,
 * MatchSettings and SceneManager.LastLoadedScene.
 */
using DA.Menu;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BattleTests
{
    private static DeckButton Deck(int i)
    {
        return GameObject.Find("Deck" + i).GetComponent<DeckButton>();
    }

    private static void Tap(string name)
    {
        GameObject.Find(name).GetComponent<Button>().onClick.Invoke();
    }

    private static void EnterAndOpenDoors()
    {
        TestSupport.Reset();
        BattleScene.Build();
        EngineHost.Run(1.3f);
    }

    [Fact]
    public void EnterShufflePlayFillsMatchSettingsAndLoadsGame()
    {
        EnterAndOpenDoors();
        Assert.Equal(new[] { true, true, true, false }, new[] { Deck(0).IsOpen, Deck(1).IsOpen, Deck(2).IsOpen, Deck(3).IsOpen });
        Assert.Equal("Winter", Deck(0).GetComponent<Image>().sprite.name);

        Tap("ShuffleButton");
        // After two seconds of shuffling, the three open slots hold distinct non-negative car ids
        // and a helmet is set.
        EngineHost.Run(2f);
        int[] cars = { Deck(0).ItemId, Deck(1).ItemId, Deck(2).ItemId };
        Assert.All(cars, id => Assert.True(id >= 0));
        Assert.Equal(3, new System.Collections.Generic.HashSet<int>(cars).Count);
        int helmet = GameObject.Find("Helmet").GetComponent<HelmetButton>().ItemId;
        Assert.True(helmet >= 0);
        // Five more seconds bring an opponent name taken from OpponentNamePool.
        EngineHost.Run(5f);
        Assert.Contains(GameObject.Find("OpponentName").GetComponent<Text>().text, Resources.Load<OpponentNamePool>("OpponentNamePool").names);

        Tap("PlayButton");
        MatchSettings settings = SingletonBase<MatchSettings>.Instance;
        Assert.Equal(Utils.GameMode.Battle, settings.gameMode);
        Assert.Equal(cars, settings.P1Cars);
        Assert.Equal(helmet, settings.p1Helmet);
        Assert.True(settings.useMultipleCars);
        // The opponent side stays three zero ids, at level 0.
        Assert.Equal(new int[3], settings.P2Cars);
        Assert.Equal(0, settings.level);
        Assert.Equal("Game", SceneManager.LastLoadedScene);
        Assert.Equal(Utils.Scenes.Main, GameManager.Instance.activeScene);
    }

    [Fact]
    public void PlayWithAnEmptySlotChangesNothing()
    {
        EnterAndOpenDoors();
        // Without a shuffle the slots are empty, so Play loads no scene and MatchSettings keeps
        // one zero car with useMultipleCars false.
        Tap("PlayButton");
        Assert.Null(SceneManager.LastLoadedScene);
        Assert.False(SingletonBase<MatchSettings>.Instance.useMultipleCars);
        Assert.Equal(new int[1], SingletonBase<MatchSettings>.Instance.P1Cars);
    }
}
