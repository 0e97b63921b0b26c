using DA.Menu;
using UnityEngine;
using UnityEngine.UI;
using static Managers;

/// <summary>
/// The battle mode screen, entered by the menu handler at start: four deck slots (the first three
/// open), the helmet button, the opponent label and the Shuffle and Play buttons.
/// </summary>
public static class BattleScene
{
    [HostScene("battle")]
    public static void Build()
    {
        Managers.Create();
        MenuHandler handler = Managers.CreateMenuHandler();
        GameObject go = new GameObject("BattleMode");
        go.transform.SetParent(handler.transform);
        DeckButton[] decks = new DeckButton[4];
        for (int i = 0; i < decks.Length; i++)
        {
            GameObject deck = Child(go, "Deck" + i);
            GameObject content = Child(deck, "Deck" + i + "Content");
            decks[i] = Inspector.Add<DeckButton>(deck, "_content", content,
                "_carName", Child(content, "Deck" + i + "Car").AddComponent<Text>(), "_background", deck.AddComponent<Image>());
        }
        GameObject helmet = Child(go, "Helmet");
        BattleModeMenu menu = Inspector.Add<BattleModeMenu>(go, "menuType", Utils.Menus.BattleMode, "_deckButtons", decks,
            "_helmetButton", Inspector.Add<HelmetButton>(helmet, "_helmetName", helmet.AddComponent<Text>()),
            "_opponentName", Child(go, "OpponentName").AddComponent<Text>(),
            "_namePool", Resources.Load<OpponentNamePool>("OpponentNamePool"), "_garageDoorSfx", "garage_door");
        Child(go, "ShuffleButton").AddComponent<Button>().onClick.AddListener(menu.OnClickShuffle);
        Child(go, "PlayButton").AddComponent<Button>().onClick.AddListener(menu.OnCLickPlay);
        Managers.AddScreen(handler, menu, true);
    }
}
