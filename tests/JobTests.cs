using System;
using System.Collections.Generic;
using System.Linq;
using Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static FlurryController.EventID;
using Object = UnityEngine.Object;

// One test for each job in shared/JOBS.md, in its order.
public class JobTests : GameTest
{
    /// <summary>
    /// An empty singleton type, used only to watch MonoSingleton make an instance and give null
    /// once that instance is destroyed.
    /// </summary>
    class Probe : MonoSingleton<Probe> { }

    /// <summary>
    /// Counts log lines that equal an analytics event exactly as the Flurry stub prints it, ending
    /// with the device identifier as user id; for example "PlayTap {}" matches one event with no
    /// parameters.
    /// </summary>
    int Posted(string eventWithParameters) => Logged.Count(line => line == "Flurry event " + eventWithParameters + " user " + SystemInfo.deviceUniqueIdentifier);

    [Fact]
    public void LoadingMakesCoreScriptsOnceAndOpensTheMainMenuAfterThreeSeconds()
    {
        // No frame has run yet, but Awake ran when the scene loaded, so the first message is
        // already shown.
        Scenes.Start();
        GameObject core = GameObject.Find("CoreScripts");
        Text message = GameObject.Find("Message").GetComponent<Text>();
        Assert.Equal("Calling the stars..", message.text);
        Wait(1f);
        Assert.Equal("All zodiac signs aligned..", message.text);
        // After 1 s plus 1.8 s the clock is near 2.8 s and the scene is still loading;
        // RunUntilIdle then runs frames until the load and every coroutine are done, which is
        // expected to land between 3 and 3.2 s.
        Wait(1.8f);
        Assert.Equal("loading", Scene);
        Engine.RunUntilIdle();
        Assert.Equal("Main Menu", Scene);
        Assert.InRange(Time.realtimeSinceStartup, 3f, 3.2f);
        // FindGameObjectsWithTag skips prefab assets, so a single match that is the same object as
        // before shows CoreScripts came through the scene change and was not made again.
        Assert.Same(core, Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "CoreScripts"));
    }

    [Fact]
    public void AnalyticsSessionPostsTheFirstLaunchOnTheFirstStartOnly()
    {
        StartToMenu();
        Assert.Contains("Flurry session started", Logged);
        Assert.Equal(1, Posted("GameFirstLaunch {name=FlurryPlayer}"));
        // The second boot wipes every object, so a new session starts, but the kept preferences
        // stop the first launch from being posted again.
        StartToMenu();
        Assert.Equal(2, Count("Flurry session started"));
        Assert.Equal(1, Count("GameFirstLaunch"));
    }

    [Fact]
    public void EveryPostEventPostsItsParametersAndTheOnlyFirstOnesOnceEver()
    {
        StartToMenu();
        FlurryController flurry = FlurryController.Instance;
        // Over two passes, events given a trailing true are expected once and those without it
        // twice, with PostFirstEvent posting once; parameters are expected as key=value pairs in
        // the order passed.
        for (int i = 0; i < 2; i++)
        {
            flurry.PostEvent(PlayTap);
            flurry.PostEvent(PauseTap, "a", "1", true);
            flurry.PostEvent(PauseGoTap, "a", "1", "b", "2");
            flurry.PostEvent(RunStart, "a", "1", "b", "2", "c", "3", true);
            flurry.PostEvent(RunEnd, "a", "1", "b", "2", "c", "3", "d", "4", true);
            flurry.PostEvent(RunStart1, "a", "1", "b", "2", "c", "3", "d", "4", "e", "5", true);
            flurry.PostEvent(RunEnd1, "a", "1", "b", "2", "c", "3", "d", "4", "e", "5", "f", "6", true);
            flurry.PostEvent(RunEndHome, "a", "1", "b", "2", "c", "3", "d", "4", "e", "5", "f", "6", "g", "7", "h", "8", true);
            flurry.PostFirstEvent(First_Play);
        }
        Assert.Equal(2, Posted("PlayTap {}"));
        Assert.Equal(2, Posted("PauseGoTap {a=1, b=2}"));
        Assert.Equal(1, Posted("PauseTap {a=1}"));
        Assert.Equal(1, Posted("RunStart {a=1, b=2, c=3}"));
        Assert.Equal(1, Posted("RunEnd {a=1, b=2, c=3, d=4}"));
        Assert.Equal(1, Posted("RunStart1 {a=1, b=2, c=3, d=4, e=5}"));
        Assert.Equal(1, Posted("RunEnd1 {a=1, b=2, c=3, d=4, e=5, f=6}"));
        Assert.Equal(1, Posted("RunEndHome {a=1, b=2, c=3, d=4, e=5, f=6, g=7, h=8}"));
        Assert.Equal(1, Posted("First_Play {}"));
    }

    [Fact]
    public void MainMenuOpensOnTheMainPanelAloneAndAsksForAnAd()
    {
        StartToMenu();
        Assert.True(Shown("MainMenu"));
        // Shown relies on GameObject.Find, which sees only active objects in the scene, so false
        // means hidden or absent.
        Assert.False(Shown("OfflineMenu") || Shown("PrivateMenu") || Shown("BackButton"));
        Assert.Contains("Ad: interstitial shown", Logged);
    }

    [Fact]
    public void OfflinePopupSetsThePlayerCountFromTheBarClicked()
    {
        StartToMenu();
        Menu.SwitchToOffline();
        Assert.True(Shown("OfflineMenu"));
        Assert.Equal(2, GameManager.Instance.howManyPlayers);
        // Bar 3 is list index 1, so only the middle bar is expected to take the selected sprite
        // and show its check mark; two players is the default before any click.
        Menu.OfflineButtonBarClick(3);
        Assert.Equal(3, GameManager.Instance.howManyPlayers);
        Assert.Equal(new[] { "BarDeselected", "BarSelected", "BarDeselected" }, Menu.buttonBarImage.Select(bar => bar.sprite.name));
        Assert.Equal(new[] { false, true, false }, Menu.checkMark.Select(check => check.gameObject.activeSelf));
        Menu.BackToMainMenu();
        Assert.False(Shown("OfflineMenu"));
    }

    [Fact]
    public void PrivateMenuOpensWithABackButtonToTheMainPanel()
    {
        StartToMenu();
        Menu.SwitchToPrivate();
        Assert.True(Shown("PrivateMenu") && Shown("BackButton"));
        Assert.False(Shown("MainMenu"));
        Menu.BackToMainMenu();
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("PrivateMenu") || Shown("BackButton"));
    }

    [Fact]
    public void EachWayToPlayLoadsTheGameScene()
    {
        StartToMenu();
        Menu.Multiplayer();
        Engine.RunUntilIdle();
        // Each path is checked after a fresh boot of its own, and RunUntilIdle lets the deferred
        // scene load finish before the scene name is read.
        Assert.Equal(("Game", "instant", true), (Scene, GameManager.Instance.GType, GameManager.Instance.CGP));
        StartToMenu();
        Menu.one_player();
        Engine.RunUntilIdle();
        Assert.Equal(("Game", "offline", 1), (Scene, GameManager.Instance.GType, GameManager.Instance.howManyPlayers));
        StartToMenu();
        Menu.SwitchToOffline();
        Menu.play_Offline();
        Engine.RunUntilIdle();
        Assert.Equal(("Game", "offline", 2), (Scene, GameManager.Instance.GType, GameManager.Instance.howManyPlayers));
        // The log builds up across the boots, so three button sounds means each of the three menu
        // actions played it once.
        Assert.Equal(3, Count("Sound: button"));
        StartToMenu();
        // PlayPrivate is started by hand as a coroutine, since no menu action is called for it
        // here.
        GameManager.Instance.StartCoroutine(GameManager.Instance.PlayPrivate());
        Engine.RunUntilIdle();
        Assert.Equal("Game", Scene);
    }

    [Fact]
    public void EscapeQuitsWithTheButtonSound()
    {
        StartToMenu();
        // The key counts only for the next frame; RunUntilIdle stops as soon as the game asks to
        // quit.
        Engine.Press(KeyCode.Escape);
        Engine.RunUntilIdle();
        Assert.True(Engine.Quitting);
        Assert.Equal(1, Count("Sound: button"));
    }

    [Fact]
    public void BackToLobbyHidesTheBannerAndReturnsToTheMainMenu()
    {
        StartToMenu();
        Menu.Multiplayer();
        Engine.RunUntilIdle();
        GameManager.Instance.BackToLobby("lost connection");
        Engine.RunUntilIdle();
        Assert.Equal("Main Menu", Scene);
        Assert.True(GameManager.Instance.IsBackToLobby && GameManager.Instance.HasLobbyError);
        Assert.Contains("Ad: banner hidden", Logged);
        StartToMenu();
        // Called without a message and without running frames, it is expected to leave no lobby
        // error.
        GameManager.Instance.BackToLobby();
        Assert.False(GameManager.Instance.HasLobbyError);
    }

    [Fact]
    public void YourTurnVibratesOnlyWhileTheKeptSettingIsOn()
    {
        StartToMenu();
        GameManager.Instance.UpdateMyTurn();
        // The setting is turned off and the game rebooted, so the second turn checks that the
        // setting was kept: one vibration over two turns, while the turn sound plays both times.
        GameManager.Instance.PlayVibration = false;
        StartToMenu();
        GameManager.Instance.UpdateMyTurn();
        Assert.Equal(1, Count("Vibrate"));
        Assert.Equal(2, Count("Sound: player"));
    }

    [Fact]
    public void ServerTimeMovesOnWithTheClock()
    {
        StartToMenu();
        GameManager.Instance.SetServerTime(1000);
        Wait(2f);
        Assert.Equal(1002ul, GameManager.Instance.GetServerTime());
    }

    [Fact]
    public void OverlaysGoUnderThePopupPanelElseTheCanvas()
    {
        StartToMenu();
        Assert.False(GameManager.Instance.isPopupActive());
        GameManager.Instance.CreateConnectOverlay();
        GameManager.Instance.ShowLoadNewTableUI();
        // On the main menu the overlays are expected under PopupPanel; the Game scene has only a
        // Canvas, which takes them instead.
        Assert.Equal("PopupPanel", GameObject.Find("ConnectOverlay(Clone)").transform.parent.name);
        Assert.Equal("PopupPanel", GameObject.Find("NewTableMessage(Clone)").transform.parent.name);
        Menu.Multiplayer();
        Engine.RunUntilIdle();
        GameManager.Instance.CreateConnectOverlay();
        Assert.Equal("Canvas", GameObject.Find("ConnectOverlay(Clone)").transform.parent.name);
    }

    [Fact]
    public void BroadcastReachesEveryTaggedObjectAndItsChildren()
    {
        StartToMenu();
        // Only the token carries the Player tag; the child is reached because broadcasting
        // descends to children.
        GameObject token = new GameObject("Token") { tag = "Player" };
        GameObject child = new GameObject("Child");
        child.transform.SetParent(token.transform);
        GameObject[] both = { token, child };
        foreach (GameObject g in both)
        {
            g.AddComponent<CallbackExample>();
            g.AddComponent<Renderer>();
            g.AddComponent<AudioSource>();
        }
        GameManager.Instance.GeneralBroadcaster("Player", "ChangeToYellow");
        token.BroadcastMessage("PlaySound", "0.5");
        Assert.All(both, g => Assert.Equal(Color.yellow, g.GetComponent<Renderer>().material.color));
        Assert.All(both, g => Assert.Equal(0.5f, g.GetComponent<AudioSource>().volume));
        Assert.Equal(2, Count("at volume 0.5"));
    }

    [Fact]
    public void LoadingStatusShowsMessagesAndTheFacebookLogin()
    {
        // The loading scene is left without RunUntilIdle, and the waits here add up to 2.5 s,
        // below the 3 s after which the menu loads, so the view stays in place.
        Scenes.Start();
        LoadingStatusViewController view = (LoadingStatusViewController)Object.FindObjectOfType(typeof(LoadingStatusViewController));
        view.ShowStatus("Hello");
        Assert.Equal("Hello", view.message.text);
        view.showFBlogin();
        Assert.Equal("Connecting to FB", view.message.text);
        Assert.False(Shown("OnlineTextCentre"));
        Wait(1f);
        Assert.False(Shown("LoadingStatus"));
        Assert.True(Shown("OnlineTextCentre"));
        // Two messages 0.5 s apart; after 1.5 s the last one is expected to be showing.
        view.ShowStatusEvery(new[] { "first", "last" }, 0.5f);
        Wait(1.5f);
        Assert.Equal("last", view.message.text);
    }

    [Fact]
    public void DiceShowsUsedIndicatorsGreyAndTheBorderWhenSelected()
    {
        // Built directly, with only the indicator images and border that the Dice methods touch.
        Dice dice = new GameObject("Dice").AddComponent<Dice>();
        dice.diceIndicatorsNumbers = new[] { new GameObject("One"), new GameObject("Two") };
        foreach (GameObject indicator in dice.diceIndicatorsNumbers)
            indicator.AddComponent<Image>();
        dice.border = new GameObject("Border").AddComponent<Image>();
        dice.SetUnUsed(false);
        Assert.All(dice.diceIndicatorsNumbers, g => Assert.Equal(Color.gray, g.GetComponent<Image>().color));
        dice.SetUnUsed(true);
        Assert.All(dice.diceIndicatorsNumbers, g => Assert.Equal(Color.white, g.GetComponent<Image>().color));
        dice.SetSelected(false);
        Assert.False(dice.border.gameObject.activeSelf);
        dice.SetSelected(true);
        Assert.True(dice.border.gameObject.activeSelf);
    }

    [Fact]
    public void DeletedObjectIsGoneOnlyAfterTheFrameAndDisabledOneInactive()
    {
        StartToMenu();
        DeleteObject deleter = new GameObject("Deleter").AddComponent<DeleteObject>();
        deleter.go = new GameObject("Target");
        // Destroy is deferred to the end of a frame, so the target still compares non-null until
        // Engine.Frame runs.
        deleter.DeleteGameObject();
        Assert.False(deleter.go == null);
        Engine.Frame();
        Assert.True(deleter.go == null);
        deleter.go = new GameObject("Other");
        deleter.DisableGameObject();
        Assert.False(deleter.go.activeSelf);
    }

    [Fact]
    public void PreferencesKeepTheirValues()
    {
        Utilities.SetPreferenceAsBool("vibration", false);
        Utilities.SetPreferenceAsString("name", "Ann");
        Utilities.SetPreferenceAsInt("coins", 5);
        // The value is beyond the int range, so the round trip checks that it is kept in full;
        // once the key is deleted, the getter gives 0.
        Utilities.SetPreferenceAsLong("chips", 12345678901ul);
        Assert.False(Utilities.GetPreferenceAsBool("vibration", true));
        Assert.Equal("Ann", Utilities.GetPreferenceAsString("name", ""));
        Assert.Equal(5, Utilities.GetPreferenceAsInt("coins"));
        Assert.Equal(12345678901ul, Utilities.GetPreferenceAsLong("chips"));
        Utilities.DeletePreference("chips");
        Assert.Equal(0ul, Utilities.GetPreferenceAsLong("chips"));
    }

    [Fact]
    public void TimeAndTextHelpersGiveTheRightValues()
    {
        // Ten seconds ahead of now, with room for the second to tick over between the two reads.
        Assert.InRange(Utilities.UnixTimeNow(10) - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 9, 10);
        Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc), Utilities.UnixTimeStampToDateTime(86400));
        // Twenty-six hours apart but across two date changes, so days are expected to be counted
        // by calendar date rather than by whole 24-hour spans.
        Assert.Equal(2, Utilities.DaysBetween(new DateTime(2026, 12, 18, 23, 0, 0), new DateTime(2026, 12, 20, 1, 0, 0)));
        Assert.Equal("abc", Utilities.GetStringWithOutChar("a-b-c", "-"));
        Assert.Equal("Hello", Utilities.UppercaseFirst("hello"));
        Assert.Equal("", Utilities.UppercaseFirst(""));
    }

    [Fact]
    public void HudImagesAreFoundByName()
    {
        Utilities.LoadHUDImages();
        // Expects an image file named blank in the Resources folder beside the program; an image
        // with no sprite counts as valid while active and invalid once deactivated.
        Assert.Equal("blank", Utilities.GetSpriteByName("blank").name);
        Assert.Null(Utilities.GetSpriteByName("missing"));
        Image image = new GameObject("Hud").AddComponent<Image>();
        Assert.True(Utilities.IsSpriteValid(image));
        image.gameObject.SetActive(false);
        Assert.False(Utilities.IsSpriteValid(image));
    }

    [Fact]
    public void LogMessagesReachTheLog()
    {
        Utilities.Log("info");
        Utilities.LogWarning("warning");
        Utilities.LogError("error");
        Utilities.LogException(new InvalidOperationException("broken"));
        // Logged holds only the messages, with an exception written as its type name and message;
        // exactly four lines means nothing else was logged.
        Assert.Equal(new[] { "info", "warning", "error", "InvalidOperationException: broken" }, Logged);
    }

    [Fact]
    public void StrComparerIgnoresCase()
    {
        List<string> names = new List<string> { "b", "C", "a" };
        names.Sort(new StrComparer());
        // Case is ignored, so C sorts after b, and abc compares equal to ABC.
        Assert.Equal(new[] { "a", "b", "C" }, names);
        Assert.Equal(0, new StrComparer().Compare("abc", "ABC"));
    }

    [Fact]
    public void GameTypesHaveTheirDisplayNames()
    {
        string[] types = { GameConstants.GAME_TYPE_DEFAULT, GameConstants.GAME_TYPE_INSTANT, GameConstants.GAME_TYPE_OFFLINE };
        // Default and instant games both show the regular name.
        Assert.Equal(new[] { "Regular", "Regular", "Offline" }, types.Select(type => GameConstants.GAME_TYPE_NAMES[type]));
    }

    [Fact]
    public void MonoSingletonIsKeptAcrossScenesAndNullOnceDestroyed()
    {
        StartToMenu();
        Flurry flurry = MonoSingleton<Flurry>.Instance;
        // The Flurry singleton is expected on an object named Flurry that outlives the scene load
        // back to the main menu.
        Assert.Same(GameObject.Find("Flurry"), flurry.gameObject);
        GameManager.Instance.BackToLobby();
        Engine.RunUntilIdle();
        Assert.True(flurry);
        Assert.Same(flurry, MonoSingleton<Flurry>.Instance);
        Probe probe = Probe.Instance;
        Assert.Same(probe, Probe.Instance);
        Object.Destroy(probe.gameObject);
        Engine.Frame();
        // Instance is expected to give null once its object is destroyed and a frame has passed,
        // rather than making a new one.
        Assert.Null(Probe.Instance);
    }
}
