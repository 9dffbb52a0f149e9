/*
 * Xunit tests that drive the main menu through GameTest helpers: other menu actions change nothing
 * while the offline popup is open, bar clicks are ignored in the private menu and 5 throws, no
 * connect overlay appears under a popup, and preferences fall back to defaults.
 */
using System;
using Xunit;

public class RuleTests : GameTest
{
    [Fact]
    public void WhileTheOfflinePopupIsOpenOtherMainMenuActionsDoNothing()
    {
        StartToMenu();
        Menu.SwitchToOffline();
        // Picking 4 players here is what the later check of howManyPlayers against 4 relies on.
        Menu.OfflineButtonBarClick(4);
        Menu.SwitchToOffline();
        Menu.SwitchToPrivate();
        Menu.one_player();
        Menu.Multiplayer();
        // Runs pending engine work so that any deferred effect of the blocked calls would show
        // before the asserts.
        UnityEngine.Engine.RunUntilIdle();
        Assert.Equal("Main Menu", Scene);
        Assert.Equal(4, GameManager.Instance.howManyPlayers);
        Assert.False(Shown("PrivateMenu"));
        Assert.Equal(0, Count("Sound: button"));
    }

    [Fact]
    public void BarClicksAreIgnoredInThePrivateMenuAndOutsideTwoToFourThrow()
    {
        StartToMenu();
        Menu.SwitchToPrivate();
        Menu.OfflineButtonBarClick(3);
        Assert.Equal(1, GameManager.Instance.howManyPlayers);
        // Returning to the main menu and opening the offline menu means the click of 5 is made
        // where bar clicks are not ignored.
        Menu.BackToMainMenu();
        Menu.SwitchToOffline();
        Assert.Throws<ArgumentOutOfRangeException>(() => Menu.OfflineButtonBarClick(5));
    }

    [Fact]
    public void NoConnectOverlayWhileAPopupIsUp()
    {
        StartToMenu();
        Menu.SwitchToOffline();
        Assert.True(GameManager.Instance.isPopupActive());
        GameManager.Instance.CreateConnectOverlay();
        Assert.False(Shown("ConnectOverlay(Clone)"));
    }

    [Fact]
    public void MissingPreferencesReadTheirDefaultsAndABadLongReadsZero()
    {
        Assert.True(Utilities.GetPreferenceAsBool("missing", true));
        Assert.Equal("none", Utilities.GetPreferenceAsString("missing", "none"));
        Assert.Equal(0, Utilities.GetPreferenceAsInt("missing"));
        Utilities.SetPreferenceAsString("chips", "lots");
        // A stored string that is not a number reads back as 0.
        Assert.Equal(0ul, Utilities.GetPreferenceAsLong("chips"));
    }
}
