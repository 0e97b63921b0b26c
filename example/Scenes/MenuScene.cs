using UnityEngine;
using UnityEngine.UI;
using static Managers;

/// <summary>
/// The main menu screen with the ticket counter (tap "TicketCounter" for the IAP shop) and the boss
/// card with bosses for January, February and March; the placeholder IAP shop screen.
/// </summary>
public static class MenuScene
{
    [HostScene("menu")]
    public static void Build()
    {
        Managers.Create();
        MenuHandler handler = Managers.CreateMenuHandler();
        GameObject main = new GameObject("Main");
        GameObject counter = Child(main, "TicketCounter");
        MenuTicketCounter tickets = Inspector.Add<MenuTicketCounter>(counter,
            "_ticketCountText", Child(counter, "TicketCount").AddComponent<Text>(),
            "_ticketsAddedText", Child(counter, "TicketsAdded").AddComponent<Text>());
        counter.AddComponent<Button>().onClick.AddListener(tickets.OnClickTicketCounter);
        GameObject card = Child(main, "BossCard");
        card.AddComponent<Image>().sprite = Resources.Load<Sprite>("boss_unknown");
        Child(card, "BossName").AddComponent<Text>().text = "???";
        Child(card, "BossDays").AddComponent<Text>().text = "";
        card.AddComponent<BossCard>().entries = new[] { Boss(1, "yeti"), Boss(2, "mammoth"), Boss(3, "golem") };
        Managers.AddScreen(handler, Inspector.Add<MenuScreenBase>(main, "menuType", Utils.Menus.Main), true);
    }

    static BossCardEntry Boss(int month, string name)
    {
        BossCardEntry entry = new BossCardEntry();
        entry.month = month;
        entry.bossName = "boss_" + name;
        entry.lockedImage = Resources.Load<Sprite>(name + "_locked");
        entry.unlockedImage = Resources.Load<Sprite>(name + "_unlocked");
        return entry;
    }
}
