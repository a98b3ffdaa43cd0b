/*
 * Tests for the level map reached by swiping left from the main menu: paging between chapters with
 * swipes and arrows, which level buttons take a tap, and how a saved score updates stars and
 * unlocks. Each test ends in a finally that calls StartedGame.BackToMenu, so the next test starts
 * from the menu however this one fails.
 */
using UnityEngine;
using Xunit;

/// <summary>The level map under the main menu: paging, taps on its levels, progress after a level.</summary>
public class MapTests : IClassFixture<StartedGame>
{
    /// <summary>
    /// Looks up a level's map button by its number as text, the key form the map's table uses.
    /// </summary>
    static LevelSelectButton Button(int level)
    {
        return LevelSelect.levelToButton[level.ToString()];
    }

    [Fact]
    public void SwipeTurnsToChapterOneAndTheBackArrowReturnsToTheMenu()
    {
        try
        {
            // Held before the swipe so its active flag can still be checked once the map has
            // hidden it.
            GameObject menu = StartedGame.Part("MainMenuGroup");
            EngineHost.Swipe("left");
            EngineHost.Run(1f);
            Assert.Equal(1, LevelSelect.CurrentPageChapter);
            Assert.Equal(26f, LevelSelect.Instance.LSCamera.transform.localPosition.x);
            Assert.False(menu.activeSelf);
            // Level 1 is on chapter 1's page and level 17 is not; paged to chapter 2, level 17
            // shows its lock.
            Assert.True(Button(1).Level.enabled);
            Assert.False(Button(17).Level.enabled);

            StartedGame.Click("LevelSelectGroup/Arrows/Forward", 1f);
            Assert.Equal(2, LevelSelect.CurrentPageChapter);
            Assert.True(Button(17).Locked.gameObject.activeInHierarchy);
            StartedGame.Click("LevelSelectGroup/Arrows/Back", 1f);
            // Two Backs are needed: the first goes from chapter 2 to 1, the second from chapter 1
            // to the menu, chapter 0.
            StartedGame.Click("LevelSelectGroup/Arrows/Back", 1f);
            Assert.Equal(0, LevelSelect.CurrentPageChapter);
            Assert.True(menu.activeSelf);
        }
        finally
        {
            StartedGame.BackToMenu();
        }
    }

    [Fact]
    public void TappingAnOpenLevelOpensItsBoostScreenAndALockedOneDoesNot()
    {
        try
        {
            EngineHost.Swipe("left");
            EngineHost.Run(1f);
            int level = LevelSelect.CurrentLevel;
            // The level after the current one is expected to be locked, so Click reports the tap
            // as not taken; the current level's tap opens the boost screen.
            Assert.False(EngineHost.Click(Button(level + 1).gameObject));
            Assert.True(EngineHost.Click(Button(level).gameObject));
            EngineHost.Run(0.5f);
            Assert.Equal("Gizmos", ScreenManager.TopScreenName);
        }
        finally
        {
            StartedGame.BackToMenu();
        }
    }

    [Fact]
    public void AScoredLevelShowsItsStarsAndOpensTheNext()
    {
        try
        {
            int level = LevelSelect.CurrentLevel;
            LevelSelectButton won = Button(level), next = Button(level + 1);
            Assert.False(next.IsUnlocked);
            // A won level saves two stars' score; back from the game, the level menu shows again.
            Defines.SetLevelScore(level, LevelParser.Loaded_ScoreInfo(level.ToString())[1]);
            // Removing the top screen and adding LevelMenu again makes the map reread the saved
            // scores.
            ScreenManager.RemoveScreen(ScreenManager.TopScreen, null, false);
            ScreenManager.AddScreen("LevelMenu");
            EngineHost.Run(3f);

            Assert.True(won.Star2.gameObject.activeInHierarchy);
            Assert.False(won.Star3.gameObject.activeSelf);
            // The current level moves on by one, and the map pages to that level's chapter.
            Assert.Equal(level + 1, LevelSelect.CurrentLevel);
            Assert.Equal(LevelSelect.levelToChapter[level + 1], LevelSelect.CurrentPageChapter);
            Assert.True(next.Unlocked.gameObject.activeInHierarchy);
            Assert.True(EngineHost.IsClickable(next.gameObject));
            // Only the newly opened level takes taps; the one after it stays shut.
            Assert.False(EngineHost.IsClickable(Button(level + 2).gameObject));
        }
        finally
        {
            StartedGame.BackToMenu();
        }
    }
}
