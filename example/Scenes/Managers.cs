using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The shared manager objects that every scene holds, and the menu handler with its popups.
/// </summary>
public static class Managers
{
    /// <summary>
    /// GameManager (save loaded, mission pool, coin counter "CoinCounter"), PlayerDataManager,
    /// MatchSettings, LocalizationManager, AudioManager, AssetManager, ResourceManagerMono, MissionManager.
    /// </summary>
    public static GameObject Create()
    {
        GameObject root = new GameObject("Managers");
        Text coinCounter = Child(root, "CoinCounter").AddComponent<Text>();
        MissionPool pool = Resources.Load<MissionPool>("MissionPool");
        Inspector.Add<GameManager>(Child(root, "GameManager"), "missionPool", pool, "currentMission", pool.missions[0], "coinCounter", coinCounter);
        Child(root, "PlayerDataManager").AddComponent<PlayerDataManager>();
        Child(root, "MatchSettings").AddComponent<MatchSettings>();
        Child(root, "LocalizationManager").AddComponent<LocalizationManager>();
        GameObject audio = Child(root, "AudioManager");
        Inspector.Add<AudioManager>(audio, "audioMixer", new AudioMixer(), "musicSource", audio.AddComponent<AudioSource>(), "fxSource", audio.AddComponent<AudioSource>());
        Child(root, "AssetManager").AddComponent<AssetManager>();
        Child(root, "ResourceManagerMono").AddComponent<ResourceManagerMono>();
        Child(root, "MissionManager").AddComponent<MissionManager>();
        return root;
    }

    /// <summary>
    /// The ad helper on the object tagged "Supersonic", with the SDK's IronSourceEvents.
    /// </summary>
    public static IronsourceHelper CreateAdHelper()
    {
        GameObject go = new GameObject("Supersonic");
        go.tag = "Supersonic";
        go.AddComponent<IronSourceEvents>();
        return go.AddComponent<IronsourceHelper>();
    }

    /// <summary>
    /// A "MenuHandler" holding the placeholder "IAPShop" screen, the PopupManager and one popup of each
    /// type (object named as the type, buttons "&lt;Type&gt;First" and "&lt;Type&gt;Second").
    /// </summary>
    public static MenuHandler CreateMenuHandler(params Utils.Popups[] popupTypes)
    {
        GameObject go = new GameObject("MenuHandler");
        List<Popup> popups = new List<Popup>();
        foreach (Utils.Popups type in popupTypes)
            popups.Add(CreatePopup(go, type));
        GameObject fade = Child(go, "FadeBackground");
        Image fadeImage = fade.AddComponent<Image>();
        fadeImage.color = new Color(0f, 0f, 0f, 0.6f);
        Inspector.Add<PopupManager>(Child(go, "PopupManager"), "fadeBackground", fadeImage, "popupObject", popups.Count > 0 ? popups[0].gameObject : fade,
            "fadeEasingCurve", AnimationCurve.Linear(0f, 0f, 1f, 0.6f), "fadeEasingSpeed", 2f,
            "popupEasingCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f), "popupEasingSpeed", 4f);
        MenuHandler handler = Inspector.Add<MenuHandler>(go, "screens", new MenuScreenBase[0], "popups", popups.ToArray());
        GameObject shop = Child(go, "IAPShop");
        AddScreen(handler, Inspector.Add<MenuScreenBase>(shop, "menuType", Utils.Menus.IAPShop), false);
        return handler;
    }

    /// <summary>
    /// Puts a screen under the handler; the entered one is the screen the handler starts on.
    /// </summary>
    public static void AddScreen(MenuHandler handler, MenuScreenBase screen, bool entered)
    {
        screen.transform.SetParent(handler.transform);
        List<MenuScreenBase> screens = new List<MenuScreenBase>(handler.screens);
        screens.Add(screen);
        handler.screens = screens.ToArray();
        if (entered)
            handler.firstScreen = screen;
    }

    static Popup CreatePopup(GameObject parent, Utils.Popups type)
    {
        string name = type.ToString();
        GameObject go = Child(parent, name);
        go.AddComponent<Canvas>();
        Popup popup = Inspector.Add<Popup>(go, "popupType", type,
            "titleText", Child(go, name + "Title").AddComponent<Text>(),
            "messageText", Child(go, name + "Message").AddComponent<Text>(),
            "image", Child(go, name + "Image").AddComponent<Image>(),
            "firstButton", PopupButton(go, name + "First"),
            "secondButton", PopupButton(go, name + "Second"));
        go.SetActive(false);
        return popup;
    }

    static Button PopupButton(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        Child(go, name + "Label").AddComponent<Text>();
        return go.AddComponent<Button>();
    }

    public static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }
}
