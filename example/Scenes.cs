// The game's scenes and the CoreScripts prefab, built in code with only what the scripts look up or
// read, in place of Unity's scene files. The art is blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    // Registers the scenes and loads "loading" first, as the game's build does.
    public static void Start()
    {
        Engine.AddScene("loading", Loading);
        Engine.AddScene("Main Menu", MainMenu);
        // The Game scene is a lone empty Canvas, and JobTests expects GameManager's connect
        // overlay to land under it there, since this scene has no PopupPanel.
        Engine.AddScene("Game", () => new GameObject("Canvas"));
        Engine.Start("loading");
    }

    /// <summary>
    /// Makes a named child under parent; GameObject.Find sees only active objects in the scene, so
    /// the child can be found only while its parent chain is active.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static GameObject CoreScripts()
    {
        // The core prefab and both overlay prefabs are assets, so AddComponent wakes none of these
        // scripts here; only a copy made by Instantiate, which keeps this component order, would
        // run them.
        GameObject core = Engine.Prefab("CoreScripts");
        GameManager manager = core.AddComponent<GameManager>();
        manager.connectOverlay = Engine.Prefab("ConnectOverlay");
        manager.newTableMessage = Engine.Prefab("NewTableMessage");
        core.AddComponent<FlurryController>();
        // Order matters: SoundManagerScript.Awake takes the first AudioSource as the player's and
        // the second as the buttons', so swapping these two lines swaps the sounds.
        core.AddComponent<AudioSource>().clip = new AudioClip { name = "player" };
        core.AddComponent<AudioSource>().clip = new AudioClip { name = "button" };
        core.AddComponent<SoundManagerScript>();
        return core;
    }

    static void Loading()
    {
        // Everything here is made while the engine is building the scene, so these references are
        // all set before any Awake or Start runs.
        new GameObject("ScriptInitializer").AddComponent<ScriptInitializer>().scripts = CoreScripts();
        GameObject status = new GameObject("LoadingStatus");
        LoadingStatusViewController view = status.AddComponent<LoadingStatusViewController>();
        view.message = Child(status, "Message").AddComponent<Text>();
        // A root of its own, not a child of LoadingStatus, so it can stay visible after
        // LoadingStatus is hidden.
        view.onlineTextCentre = new GameObject("OnlineTextCentre").AddComponent<Text>();
        new GameObject("LoadingController").AddComponent<LoadingController>().statusViewController = view;
    }

    static void MainMenu()
    {
        GameObject canvas = new GameObject("Canvas");
        Child(canvas, "PopupPanel");
        MainMenuScript menu = canvas.AddComponent<MainMenuScript>();
        menu.MainMenu = Child(canvas, "MainMenu");
        menu.OfflineMenu = Child(canvas, "OfflineMenu");
        menu.OfflineMenu.tag = "Popup";
        menu.PrivateMenu = Child(canvas, "PrivateMenu");
        menu.backButton = Child(canvas, "BackButton").AddComponent<Button>();
        menu.selectedBar = new Sprite { name = "BarSelected" };
        menu.deselectedBar = new Sprite { name = "BarDeselected" };
        menu.buttonBarImage = new List<Image>();
        menu.checkMark = new List<Image>();
        for (int players = 2; players <= 4; players++)
        {
            // Bars for 2, 3 and 4 players sit at list index players - 2, so index 1 means three
            // players; only the two-player bar starts selected, with its check mark shown.
            GameObject bar = Child(menu.OfflineMenu, "Bar" + players);
            menu.buttonBarImage.Add(bar.AddComponent<Image>());
            bar.GetComponent<Image>().sprite = players == 2 ? menu.selectedBar : menu.deselectedBar;
            menu.checkMark.Add(Child(bar, "CheckMark" + players).AddComponent<Image>());
            menu.checkMark[players - 2].gameObject.SetActive(players == 2);
        }
    }
}
