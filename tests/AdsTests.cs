/*
 * Exercises the rewarded video, offerwall and interstitial flows against the ads scene. Each test
 * resets the host, builds the scene and runs a frame before driving IronsourceHelper or raising
 * IronSourceEvents directly, then advances simulated time with EngineHost.Run so the ad can close.
 * Results are read from the shared GameManager and AudioManager singletons, from UI Text found by
 * object name, and from playerdata.json under the persistent data path, whose absence shows
 * nothing was saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Xunit;

public class AdsTests
{
    /// <summary>
    /// Hands back GameManager.Instance only after the freshly built scene has had its first frame.
    /// </summary>
    static GameManager StartScene()
    {
        TestSupport.Reset();
        AdsScene.Build();
        EngineHost.Frame();
        return GameManager.Instance;
    }

    /// <summary>
    /// Shows a video with the given reward and amount, then runs 0.1 simulated seconds, which in
    /// these tests is enough for the ad to finish and its reward to land.
    /// </summary>
    static void WatchVideo(AdRewardType type, int coins)
    {
        IronsourceHelper.Instance.ShowRewardedVideo(type, "Test", coins, 0);
        EngineHost.Run(0.1f);
    }

    /// <summary>
    /// Reads the Text on the index-th child of MissionRingView, one card per mission.
    /// </summary>
    static string Card(int index)
    {
        return GameObject.Find("MissionRingView").transform.GetChild(index).GetComponent<Text>().text;
    }

    [Fact]
    public void CoinVideoMutesEnabledMusicAndGrantsMultipliedCoins()
    {
        TestSupport.Reset();
        // Music is switched on before the scene is built, so the mute check below has something to
        // mute.
        PlayerPrefs.SetInt("MusicEnabled", 1);
        AdsScene.Build();
        EngineHost.Frame();
        GameManager gm = GameManager.Instance;
        // A reward of 20 with multiplier 2 should credit 40: the starting 1000 becomes 1040 and
        // the counter reads "+40".
        gm.rewardMultiplier = 2;
        IronsourceHelper.Instance.ShowRewardedVideo(AdRewardType.Coins, "Shop", 20, 0);
        // One frame in, the video is showing: music is muted but effects are not.
        EngineHost.Frame();
        Assert.True(AudioManager.Instance.musicSource.mute);
        Assert.False(AudioManager.Instance.fxSource.mute);

        // Running 0.1 seconds lets the video close, which unmutes music, grants the coins and
        // writes the save.
        EngineHost.Run(0.1f);
        Assert.False(AudioManager.Instance.musicSource.mute);
        Assert.Equal(1040, gm.PlayerData.coins);
        Assert.Equal("+40", GameObject.Find("CoinCounter").GetComponent<Text>().text);
        Assert.Contains("\"coins\":1040", File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerdata.json")));
    }

    [Fact]
    public void OfferwallMutesWhileOpenAndGrantsOnlyIncrementalCredits()
    {
        TestSupport.Reset();
        PlayerPrefs.SetInt("MusicEnabled", 1);
        AdsScene.Build();
        EngineHost.Frame();
        // Only the offerwall unit is initialised here.
        IronSource.Agent.init("IRONSOURCE_APP_KEY", IronSourceAdUnits.OFFERWALL);
        IronsourceHelper.Instance.ShowOfferWall();
        EngineHost.Frame();
        Assert.True(AudioManager.Instance.musicSource.mute);

        // The first event reports a running total of 900 (flag true) and adds nothing; the second
        // is a 250 increment, so 1000 + 250 = 1250.
        IronSourceEvents.RaiseOfferwallAdCredited(new Dictionary<string, object> { { "credits", 900 }, { "totalCreditsFlag", true } });
        IronSourceEvents.RaiseOfferwallAdCredited(new Dictionary<string, object> { { "credits", 250 }, { "totalCreditsFlag", false } });
        EngineHost.Frame();
        Assert.False(AudioManager.Instance.musicSource.mute);
        Assert.Equal(1250, GameManager.Instance.PlayerData.coins);
        Assert.Contains("\"coins\":1250", File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerdata.json")));
    }

    [Fact]
    public void SkipMissionOpensTheNextMissionUpToThePoolSize()
    {
        GameManager gm = StartScene();
        MissionPool pool = gm.CurrentMissionPool;
        pool.missionsUnlocked = 3;
        // With three unlocked, one skip opens a fourth; a second skip leaves the count at 4 and
        // the next skip time at tomorrow.
        WatchVideo(AdRewardType.SkipMission, 0);
        Assert.Equal(4, pool.missionsUnlocked);
        WatchVideo(AdRewardType.SkipMission, 0);
        Assert.Equal(4, pool.missionsUnlocked);
        Assert.Equal(DateTime.Today.AddDays(1), gm.PlayerData.nextMissionSkipTime);
        Assert.Equal("Mission 3: open", Card(2));
        Assert.Equal("> Mission 10001: open", Card(3));
    }

    [Fact]
    public void SkipOfAHardcoreMissionOpensTheNextHardcoreMission()
    {
        GameManager gm = StartScene();
        MissionPool pool = gm.CurrentMissionPool;
        // With a hardcore mission current, the skip raises the hardcore count from 0 to 1 while
        // regular missions stay at 1.
        gm.currentMission = pool.missions[3];
        WatchVideo(AdRewardType.SkipMission, 0);
        Assert.Equal(1, pool.hardcoreMissionsUnlocked);
        Assert.Equal(1, pool.missionsUnlocked);
        Assert.Equal("> Mission 1: open", Card(0));
        Assert.Equal("Mission 2: locked", Card(1));
    }

    [Fact]
    public void InterstitialShowsOnlyWhenReadyAndReloadsAfterClosing()
    {
        StartScene();
        IronsourceHelper helper = IronsourceHelper.Instance;
        // No interstitial is loaded yet, so showing one is refused.
        Assert.False(helper.ShowInterstitial("Menu"));
        helper.LoadInterstitial();
        EngineHost.Frame();
        Assert.True(helper.ShowInterstitial("Menu"));
        // A shown interstitial is used up, so an immediate second show fails; once it closes (0.1
        // s) another is loaded and ready.
        Assert.False(helper.ShowInterstitial("Menu"));
        EngineHost.Run(0.1f);
        Assert.True(helper.ShowInterstitial("Menu"));
    }

    [Fact]
    public void NothingChangesWhenNoVideoIsAvailable()
    {
        GameManager gm = StartScene();
        // Initialising only the interstitial unit leaves no rewarded video, so watching grants
        // nothing, leaves the counter empty and writes no save file.
        IronSource.Agent.init("IRONSOURCE_APP_KEY", IronSourceAdUnits.INTERSTITIAL);
        WatchVideo(AdRewardType.Coins, 20);
        Assert.Equal(1000, gm.PlayerData.coins);
        Assert.Equal("", GameObject.Find("CoinCounter").GetComponent<Text>().text);
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "playerdata.json")));
    }
}
