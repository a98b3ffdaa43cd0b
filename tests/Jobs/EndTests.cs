/*
 * Drives the already started game (the StartedGame fixture shared by this class) through whole
 * quest levels with clicks and swipes. LastOpenLevel picks a level by the conditions in its file,
 * PlayLevel reaches it from the main menu and starts play, and PlayUntil slams pieces until a
 * given screen shows. BackToMenu runs in each test's finally block, so a failed test neither
 * leaves the game inside a level nor leaves tutorials marked. Moves exposes the level's move-count
 * loss condition, which tests set to zero to force the out-of-moves path at once.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using Xunit;

/// <summary>
/// The end of a quest level: the win and its banner and tally, the last chance when the moves run
/// out, and leaving from the pause menu.
/// </summary>
public class EndTests : IClassFixture<StartedGame>
{
    /// <summary>The last open level whose file has these win (null: any) and loss conditions.</summary>
    static int LastOpenLevel(string wc, string lc)
    {
        // The search counts down from the current level, so it returns the highest open level that
        // matches. It expects such a level to exist at or below the current one.
        int level = LevelSelect.CurrentLevel;
        while (true)
        {
            IDictionary info = (IDictionary)Json.Deserialize(((TextAsset)Resources.Load("Levels/" + level)).text);
            // A null win condition matches any value, so LastOpenLevel(null, "SpawnCount") only
            // requires a move-limited level.
            if ((wc == null || (string)info["WC"] == wc) && (string)info["LC"] == lc)
            {
                return level;
            }
            level--;
        }
    }

    /// <summary>
    /// Starts the level as a player does (the current one by the menu's Play, another from the
    /// map), through its boost screen, and taps. Its guided pieces and the boost's guided use are
    /// taken as seen; returns the tutorial keys marked here, to be unmarked after.
    /// </summary>
    static List<string> PlayLevel(int level)
    {
        // "Powerup" is always in the list; the level's tutorial redirect key is added when there
        // is one.
        List<string> keys = new List<string>() { "Powerup" };
        string key;
        if (VisualStuff.TutorialRedirects.TryGetValue(level.ToString(), out key))
        {
            keys.Add(key);
        }
        // Keys the player already knew are dropped, so BackToMenu later unmarks only what was
        // marked here and leaves earlier progress alone.
        keys.RemoveAll(k => Defines.KnownTutorials.Contains(k));
        Defines.KnownTutorials.AddRange(keys);
        StartedGame.BackToMenu();
        if (level == LevelSelect.CurrentLevel)
        {
            StartedGame.Click("MainMenuGroup/Play", 3f);
        }
        else
        {
            // Each swipe left advances the map page. It stops once the page's chapter reaches the
            // level's chapter, and never takes more than nine swipes.
            for (int i = 0; i < 9 && LevelSelect.CurrentPageChapter < LevelSelect.levelToChapter[level]; i++)
            {
                EngineHost.Swipe("left");
                EngineHost.Run(0.5f);
            }
            // Click returns whether the button accepted the click, so a locked or hidden level
            // fails here.
            Assert.True(EngineHost.Click(LevelSelect.levelToButton[level.ToString()].gameObject));
            EngineHost.Run(3f);
        }
        // The boost screen appears only for some levels; its Play button moves on to the level.
        if (ScreenManager.TopScreenName == "Gizmos")
        {
            StartedGame.Click("Play", 3f);
        }
        // Play starts either through the objective banner or through the tap prompt, whichever is
        // on top.
        StartedGame.Click(ScreenManager.TopScreenName == "ObjectiveShow" ? "Banner" : "Tap", 1f);
        Assert.Equal("GameView", ScreenManager.TopScreenName);
        Assert.Equal(level, Spawner.LoadedLevel);
        return keys;
    }

    /// <summary>Slams each piece until the top screen is name (at most a minute of play).</summary>
    static void PlayUntil(string name)
    {
        // Sixty one-second rounds cap the loop at about a minute of simulated play, and the
        // assertion that follows fails if the screen never appears.
        for (int i = 0; i < 60 && ScreenManager.TopScreenName != name; i++)
        {
            EngineHost.Swipe("down");
            EngineHost.Run(1f);
        }
        Assert.Equal(name, ScreenManager.TopScreenName);
    }

    static Condition.SpawnCount Moves
    {
        // The cast holds only for levels whose loss condition is SpawnCount, which is what the
        // tests using it ask LastOpenLevel for.
        get { return (Condition.SpawnCount)Spawner.GameConditions.LC; }
    }

    /// <summary>Out of the game by the tally's Map (or what is left over), back to the main menu.</summary>
    static void BackToMenu(List<string> keys)
    {
        // keys stays null when PlayLevel threw or was never reached, and then there is nothing to
        // unmark.
        if (keys != null)
        {
            Defines.KnownTutorials.RemoveAll(keys.Contains);
        }
        StartedGame.BackToMenu();
    }

    [Fact]
    public void AScoreLevelPastItsTargetAfterALastChanceIsWonWithBannerTallyAndHighScore()
    {
        List<string> keys = null;
        try
        {
            int current = LevelSelect.CurrentLevel, level = LastOpenLevel("Score", "SpawnCount");
            int high = Defines.GetHighScore(level);
            // A level that unlocks a power-up and has no prior score is expected to show the
            // UnlockBoosts screen after its first win.
            bool unlocks = VisualStuff.PowerUpUnlock.ContainsKey(level) && high <= 0;
            keys = PlayLevel(level);
            Moves.Count = 0;
            PlayUntil("LastChance");
            StartedGame.Click("LastChance/Animation/Play On FREE", 1f);
            // Adding the first star threshold guarantees the score target is met once play
            // continues.
            Spawner.AddScore(Spawner.StarsScores[0], 1f, Vector2.zero, 0f, Color.white, false);

            PlayUntil("EndGameBanner");
            Assert.True(StartedGame.Part("Win").activeSelf);
            Assert.False(StartedGame.Part("Lose").activeSelf);
            EngineHost.Run(4f);
            if (unlocks)
            {
                Assert.Equal("UnlockBoosts", ScreenManager.TopScreenName);
                StartedGame.Click("Continue", 1f);
            }
            Assert.Equal("TallyQuest", ScreenManager.TopScreenName);
            Assert.True(StartedGame.Part("Objective/Check").activeSelf);
            Assert.True(Spawner.Score >= Spawner.StarsScores[0]);
            // The stored high score is the larger of the old one and this run's score.
            Assert.Equal(System.Math.Max(high, Spawner.Score), Defines.GetHighScore(level));

            StartedGame.Click("Map", 3f);
            Assert.Equal("LevelMenu", ScreenManager.TopScreenName);
            // Winning the furthest level opens the next one, while a replay leaves progress as it
            // was. For example, current 12 with level 12 gives 13, but level 9 with current 12
            // stays 12.
            Assert.Equal(System.Math.Max(current, level + 1), LevelSelect.CurrentLevel);
        }
        finally
        {
            BackToMenu(keys);
        }
    }

    [Fact]
    public void OutOfMovesOffersALastChanceWhoseContinueGivesMovesAndQuitLoses()
    {
        List<string> keys = null;
        try
        {
            int current = LevelSelect.CurrentLevel, level = LastOpenLevel(null, "SpawnCount");
            int high = Defines.GetHighScore(level);
            keys = PlayLevel(level);
            Moves.Count = 0;

            PlayUntil("LastChance");
            Assert.Equal(GameState.GameOver, Spawner.GameOverStage);
            StartedGame.Click("LastChance/Animation/Play On FREE", 1f);
            Assert.Equal("GameView", ScreenManager.TopScreenName);
            Assert.Equal(GameState.Play, Spawner.GameOverStage);
            // The free continue must restore the move count (at least 14) and return the game to
            // play.
            Assert.True(Moves.Count >= 14);

            Moves.Count = 0;
            PlayUntil("LastChance");
            StartedGame.Click("LastChance/Animation/QuitHolder/Quit", 1f);
            Assert.Equal("EndGameBanner", ScreenManager.TopScreenName);
            Assert.True(StartedGame.Part("Lose").activeSelf);
            EngineHost.Run(4f);
            Assert.Equal("TallyQuest", ScreenManager.TopScreenName);
            // A loss through Quit must not change the high score or the current level.
            Assert.Equal(high, Defines.GetHighScore(level));
            StartedGame.Click("Map", 3f);
            Assert.Equal(current, LevelSelect.CurrentLevel);
        }
        finally
        {
            BackToMenu(keys);
        }
    }

    [Fact]
    public void QuittingAQuestLevelFromPauseCostsALifeAfterYes()
    {
        List<string> keys = null;
        try
        {
            keys = PlayLevel(LevelSelect.CurrentLevel);
            // Energy is read once the level is running, so any change seen below comes from the
            // pause menu alone.
            int energy = Defines.Energy;

            StartedGame.Click("Pause", 1f);
            Assert.Equal("PauseMenu", ScreenManager.TopScreenName);
            Assert.True(Gridv2.Grid.IsPaused);
            StartedGame.Click("Menu", 1f);
            Assert.Equal("PauseMenuSure", ScreenManager.TopScreenName);
            // "No" returns to the pause menu without using a life. Only the later "Yes" costs one
            // and goes to the level menu.
            StartedGame.Click("No", 1f);
            Assert.Equal("PauseMenu", ScreenManager.TopScreenName);
            Assert.Equal(energy, Defines.Energy);

            StartedGame.Click("Menu", 1f);
            StartedGame.Click("Yes", 3f);
            Assert.Equal("LevelMenu", ScreenManager.TopScreenName);
            Assert.Equal(energy - 1, Defines.Energy);
        }
        finally
        {
            BackToMenu(keys);
        }
    }
}
