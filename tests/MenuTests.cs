/*
 * Checks the menu ticket counter's count-up animation and its link to the shop, and that the boss
 * card follows the current day.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    private static Text Label(string name)
    {
        return GameObject.Find(name).GetComponent<Text>();
    }

    [Fact]
    public void CounterCountsUpOnAdditionAndOnlyUpdatesOnSpending()
    {
        TestSupport.Reset();
        MenuScene.Build();
        EngineHost.Frame();
        Assert.Equal("0", Label("TicketCount").text);

        SingletonBase<PlayerDataManager>.Instance.ChangeTickets(25);
        // 0.35 s in, the total already reads 25 while the "+" label is still counting up, at 7 and
        // fully opaque.
        EngineHost.Run(0.35f);
        Assert.Equal("25", Label("TicketCount").text);
        Assert.Equal("+7", Label("TicketsAdded").text);
        Assert.Equal(1f, Label("TicketsAdded").color.a);
        EngineHost.Run(3f);
        Assert.Equal("+25", Label("TicketsAdded").text);
        Assert.Equal(0f, Label("TicketsAdded").color.a);

        // Spending changes only the total (25 − 10 = 15); the "+" label stays hidden.
        SingletonBase<PlayerDataManager>.Instance.ChangeTickets(-10);
        EngineHost.Run(0.5f);
        Assert.Equal("15", Label("TicketCount").text);
        Assert.Equal(0f, Label("TicketsAdded").color.a);

        GameObject.Find("TicketCounter").GetComponent<Button>().onClick.Invoke();
        Assert.NotNull(GameObject.Find("IAPShop"));
        // GameObject.Find skips inactive objects, so this shows the click switched Main off and
        // the shop on.
        Assert.Null(GameObject.Find("Main"));
    }

    [Theory]
    [InlineData(25, "mammoth_unlocked")]
    [InlineData(24, "mammoth_locked")]
    public void BossCardUnlocksOnTheLastFourDays(int day, string sprite)
    {
        TestSupport.Reset();
        MenuScene.Build();
        // It is set before the first frame so the card is built for that day. Day 25, the first of
        // "25 - 28", unlocks the card and day 24 does not.
        GameManager.Instance.today = new DateTime(2026, 2, day);
        EngineHost.Frame();
        Assert.Equal(sprite, GameObject.Find("BossCard").GetComponent<Image>().sprite.name);
        Assert.Equal("Mammoth", Label("BossName").text);
        Assert.Equal("25 - 28", Label("BossDays").text);
    }
}
