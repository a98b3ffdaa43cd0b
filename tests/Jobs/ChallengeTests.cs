using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The chapter gate's challenge tab: the chapter's challenges listed, one played with its boosts,
/// and the next chapter opened once all are done. Each test puts the finished challenges and the
/// chapter back as they were.
/// </summary>
public class ChallengeTests : IClassFixture<StartedGame>
{
    readonly int Chapter = Defines.CurrentChapter;

    readonly Dictionary<string, object> Done = new Dictionary<string, object>(CloudAndPrefs.Get<Dictionary<string, object>>(PrefName.ChallengeScores));

    const string Icons = "Holder/Challenges/Items/Icons/";

    /// <summary>The gate opened on its challenge tab.</summary>
    static void OpenTab()
    {
        ScreenManager.AddScreen("Gate");
        EngineHost.Run(0.5f);
        StartedGame.Click("Holder/ChallengesTab", 1f);
    }

    /// <summary>Marks the chapter's n-th challenge won, as a won challenge level saves it.</summary>
    void Win(int n)
    {
        Defines.SetLevelScore(Chapter * 1000 + n, 100);
    }

    /// <summary>Out of a challenge and the gate, back on the main menu, with the challenges and chapter as before.</summary>
    void BackToMenu()
    {
        CloudAndPrefs.Set(PrefName.ChallengeScores, Done);
        Defines.CurrentChapter = Chapter;
        StartedGame.BackToMenu();
    }

    [Fact]
    public void TheTabListsTheChaptersChallengesWithTheFinishedOnesMarked()
    {
        try
        {
            Win(2);
            OpenTab();

            Assert.Equal(new[] { "1", "2", "3" }, new List<string>(LoadChallengeIcons.chapterChallenges[Chapter]).ConvertAll(s => (int.Parse(s) - Chapter * 1000).ToString()));
            for (int n = 1; n <= 3; n++)
            {
                bool finished = Defines.GetChallengeScore(Chapter * 1000 + n) == 1;
                Assert.Equal(finished, StartedGame.Part(Icons + "C" + n + "/Done").activeSelf);
                Assert.Equal(!finished, EngineHost.IsClickable(StartedGame.Part(Icons + "C" + n)));
            }
            Assert.True(StartedGame.Part(Icons + "C2/Done").activeSelf);
            Assert.Equal((Chapter * 1000 + 1).ToString(), LoadChallengeIcons.CurrentSelection.challengeName);
            Assert.False(StartedGame.Part("Holder/Challenges/Items/UnlockChapter").activeSelf);
        }
        finally
        {
            BackToMenu();
        }
    }

    [Fact]
    public void APickedChallengeStartsItsLevelWithItsBoostAndKeepsItForTheNextOne()
    {
        Dictionary<string, object> scores = new Dictionary<string, object>(CloudAndPrefs.Get<Dictionary<string, object>>(PrefName.ScoreData));
        int negators = Defines.GizmoMarshmallowNegator;
        try
        {
            // The marshmallow negator opens with a free-play score (put back after the test).
            Defines.SetLevelScore(-1, Defines.GetHighScore(-1) + 1);
            Defines.GizmoMarshmallowNegator = 2;
            OpenTab();
            StartedGame.Click(Icons + "C3");
            StartedGame.Click("Holder/Challenges/Items/Panels/Gizmos/Boost1");
            StartedGame.Click("Holder/Challenges/Items/Panels/Gizmos/Play", 3f);

            Assert.Equal("GameView", ScreenManager.TopScreenName);
            Assert.Equal(Chapter * 1000 + 3, Spawner.LoadedLevel);
            Assert.True(Gizmo.GizmoSelected(11));

            // Out of the level the gate comes back on its tab, the boost still picked, and sent.
            ScreenManager.AddScreen("LevelMenu");
            EngineHost.Run(3f);
            Assert.Equal("Gate", ScreenManager.TopScreenName);
            Gizmo.SetSelectedGizmos(new int[0]);
            StartedGame.Click(Icons + "C3");
            StartedGame.Click("Holder/Challenges/Items/Panels/Gizmos/Play", 3f);
            Assert.Equal(Chapter * 1000 + 3, Spawner.LoadedLevel);
            Assert.True(Gizmo.GizmoSelected(11));
        }
        finally
        {
            CloudAndPrefs.Set(PrefName.ScoreData, scores);
            Defines.GizmoMarshmallowNegator = negators;
            BackToMenu();
        }
    }

    [Fact]
    public void TheUnlockButtonOpensTheNextChapterOnceAllTheChallengesAreDone()
    {
        try
        {
            Win(1);
            Win(2);
            OpenTab();
            Assert.False(StartedGame.Part("Holder/Challenges/Items/UnlockChapter").activeSelf);
            ScreenManager.RemoveScreen(ScreenManager.TopScreen, null, false);
            EngineHost.Run(1f);

            Win(3);
            OpenTab();
            Assert.True(StartedGame.Part("Holder/Challenges/Items/Panels/Complete").activeSelf);
            StartedGame.Click("Holder/Challenges/Items/UnlockChapter", 2f);

            Assert.False(ScreenManager.Contains("Gate"));
            Assert.Equal(LevelSelect.levelToButton[LevelSelect.CurrentLevel.ToString()].Chapter, Defines.CurrentChapter);
        }
        finally
        {
            BackToMenu();
        }
    }
}
