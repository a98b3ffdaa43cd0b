/*
 * Drives the smaller screens from the main menu and from a level's boost screen by clicks, presses
 * and drags, then checks the labels, prefs and screen stack they leave. OpenBoosts pushes the
 * "Gizmos" screen with the level and an empty boost list, plus any extra keys, such as the
 * play-for-a-friend pair. Every test ends in BackToMenu, so the next class starts from the level
 * menu whatever screen a failure left on top.
 */
using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>The smaller screens: the age question from the main menu, and a tooltip and asking friends on a level's boost screen.</summary>
public class ScreensTests : IClassFixture<StartedGame>
{
    /// <summary>Opens a level's boost screen as the map does, with more args when given.</summary>
    static void OpenBoosts(string level, Hashtable more = null)
    {
        Hashtable args = more ?? new Hashtable();
        // Hashtable.Add throws if the key is already present, so a caller's extra args must not
        // carry "Level" or "Boosts". The caller's own table also gains both keys.
        args.Add("Level", level);
        args.Add("Boosts", new int[0]);
        ScreenManager.AddScreen("Gizmos", args);
        EngineHost.Run(1f);
    }

    [Fact]
    public void TheAgeGateStoresTheAgeDraggedToAndCloses()
    {
        try
        {
            StartedGame.Click("MainMenuGroup/Age", 1f);
            Assert.Equal("AgeGate", ScreenManager.TopScreen.name);
            // Ok is checked as hidden before the picker is touched, and it is clicked only after
            // the drag.
            Assert.False(StartedGame.Part("Ok").activeSelf);

            GameObject picker = StartedGame.Part("Picker");
            EngineHost.Press(picker, true);
            // A 1000-unit downward drag between press and release, stepped once before the
            // release. After a 4 s run to settle, the stored age is expected to be 80.
            EngineHost.DragObject(picker, new Vector2(0f, -1000f));
            EngineHost.Step();
            EngineHost.Press(picker, false);
            EngineHost.Run(4f);
            StartedGame.Click("Ok", 1f);

            Assert.Equal(80, PlayerPrefs.GetInt("Age"));
            Assert.Equal("LevelMenu", ScreenManager.TopScreen.name);
        }
        finally
        {
            StartedGame.BackToMenu();
        }
    }

    /// <summary>
    /// A label shown again fills every keyword that changed meanwhile, and takes a new text on a
    /// language change: here the main menu's next-life label, "{tte}", given the lives text.
    /// </summary>
    [Fact]
    public void LabelsFillEachChangedKeywordAndTakeTheTextOfANewLanguage()
    {
        // A throwaway label with two keywords, so that both {c} and {l} change while it is
        // inactive and both must be filled when it is enabled again.
        GameObject both = new GameObject("Both");
        both.AddComponent<UILabel>().text = "Coins {c}, last chances {l}";
        both.AddComponent<LabelDisplay>();
        LabelDisplay next = StartedGame.Part("Hud/Lives/NextLife").GetComponent<LabelDisplay>();
        int coins = Defines.Coins, chances = Defines.LastChanceCount;
        try
        {
            both.SetActive(false);
            Defines.Coins = coins + 10;
            Defines.LastChanceCount = chances + 1;
            both.SetActive(true);
            // Coins are expected with "N0" grouping under the current culture (1234 gives "1,234"
            // in English), while last chances appear as a plain number.
            Assert.Equal("Coins " + (coins + 10).ToString("N0") + ", last chances " + (chances + 1), both.GetComponent<UILabel>().text);

            next.LocalizationID = "LevelMenu_Lives";
            // Changing the ID alone does not retext the label; it is expected to take the new text
            // only after the language-change call and one engine step.
            LocalizationImporter.OnLocalizationChange();
            EngineHost.Step();
            Assert.Equal("Lives " + Defines.Energy, next.GetComponent<UILabel>().text);
        }
        finally
        {
            Defines.Coins = coins;
            Defines.LastChanceCount = chances;
            Object.Destroy(both);
            // The next-life label gets its own ID back and is retexted so later tests see it as
            // the start left it; the throwaway label is destroyed above.
            next.LocalizationID = "LevelMenu_NextLife";
            LocalizationImporter.OnLocalizationChange();
            StartedGame.BackToMenu();
        }
    }

    /// <summary>Held, a boost screen's objective shows its tooltip with the level's target filled in; released, it hides.</summary>
    [Fact]
    public void TheObjectivesToolTipShowsItsConditionsText()
    {
        try
        {
            OpenBoosts("1");
            GameObject objective = StartedGame.Part("Objective");
            EngineHost.Press(objective, true);
            EngineHost.Run(0.5f);
            // Level 1's target is shown grouped as 1,000. The press is held through a 0.5 s run so
            // that the bubble is up before its text is read.
            Assert.Equal("Score 1,000 points.", StartedGame.Part("Objective/Bubble/Content").GetComponent<UILabel>().text);
            EngineHost.Press(objective, false);
            // No run between release and check, so hiding is expected to happen at once on
            // release.
            Assert.False(StartedGame.Part("Objective/Bubble").activeSelf);
        }
        finally
        {
            StartedGame.BackToMenu();
        }
    }

    [Fact]
    public void PastLevelTenAskFriendsOpensTheAssistForThatLevel()
    {
        try
        {
            // Level 11 with no friend args, so the Ask button is there. Closing the assist is
            // expected to return to the boost screen beneath it.
            OpenBoosts("11");
            StartedGame.Click("Friend/Ask", 1f);
            Assert.Equal("FacebookAssist", ScreenManager.TopScreen.name);
            Assert.Equal("Ask your friends to beat level 11 for you!", StartedGame.Part("Message").GetComponent<UILabel>().text);
            Assert.False(StartedGame.Part("Complete").activeSelf);

            StartedGame.Click("Close", 1f);
            Assert.Equal("Gizmos", ScreenManager.TopScreen.name);
        }
        finally
        {
            StartedGame.BackToMenu();
        }
    }

    [Fact]
    public void PlayingForAFriendClosingAsksFirstAndYesReturnsToTheMenu()
    {
        try
        {
            // The "PFF" and "PFFID" keys open the screen as play for a friend: the banner shows
            // and Ask is hidden.
            OpenBoosts("11", new Hashtable { { "PFF", "Friend" }, { "PFFID", "7" } });
            Assert.True(StartedGame.Part("Friend/Banner").activeSelf);
            Assert.False(StartedGame.Part("Friend/Ask").activeSelf);

            // Close first opens the "FBAexit" question. No returns to Gizmos; a second Close and
            // Yes remove both screens, leaving only the level menu.
            StartedGame.Click("Close", 1f);
            Assert.Equal("FBAexit", ScreenManager.TopScreen.name);
            StartedGame.Click("No", 1f);
            Assert.Equal("Gizmos", ScreenManager.TopScreen.name);
            StartedGame.Click("Close", 1f);
            StartedGame.Click("Yes", 1f);
            Assert.Equal(1, ScreenManager.ScreenCount);
            Assert.Equal("LevelMenu", ScreenManager.TopScreen.name);
        }
        finally
        {
            StartedGame.BackToMenu();
        }
    }

    /// <summary>Going back to the screen already on top keeps it and the ones below, and calls back.</summary>
    [Fact]
    public void RemovingDownToTheTopScreenKeepsItAndCallsBack()
    {
        try
        {
            StartedGame.Click("MainMenuGroup/Credits", 1f);
            bool called = false;
            // "Credits" is already on top: the callback still runs and the stack stays at two, the
            // level menu plus credits.
            ScreenManager.RemoveToScreenName("Credits", d => called = true);
            EngineHost.Run(1f);

            Assert.True(called);
            Assert.Equal(2, ScreenManager.ScreenCount);
            Assert.Equal("Credits", ScreenManager.TopScreen.name);
        }
        finally
        {
            StartedGame.BackToMenu();
        }
    }
}
