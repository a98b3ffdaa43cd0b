using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Free play from the main menu, once level 6 is open: the day's challenge and its reward shown,
/// a game that ends when the spawn column is full, its best score kept, and a met challenge's
/// reward granted once.
/// </summary>
public class FreePlayTests : IClassFixture<StartedGame>
{
    readonly List<string> Known = new List<string>(Defines.KnownTutorials);

    readonly Dictionary<string, object> Scores = new Dictionary<string, object>(CloudAndPrefs.Get<Dictionary<string, object>>(PrefName.ScoreData));

    /// <summary>The saved counts that the games and rewards here change, put back after each test.</summary>
    static readonly PrefName[] Counts =
    {
        PrefName.ColorSwap, PrefName.StaticDischarge, PrefName.Moves5, PrefName.Energy, PrefName.GizmoInky,
        PrefName.GizmoVacuum, PrefName.GizmoScoreMult, PrefName.BlobZapper, PrefName.TimeFreeze, PrefName.Phase3Boost,
        PrefName.BombGenerator, PrefName.SpecialGenerator, PrefName.ShockAWatt, PrefName.RainbowGenerator,
        PrefName.MarshmallowNegator, PrefName.PlayedDailyChallenge
    };

    readonly Dictionary<PrefName, int> Had = new Dictionary<PrefName, int>();

    readonly int Played = MB_Analytics.LookAndGetPersistant("FreePlayPlay");

    public FreePlayTests()
    {
        foreach (PrefName count in Counts)
        {
            Had[count] = CloudAndPrefs.Get<int>(count);
        }
    }

    /// <summary>Free play opened by saved progress up to it, its first-time tutorials taken as seen.</summary>
    void Open()
    {
        for (int level = 1; level < LevelSelect.FreePlayLevel; level++)
        {
            if (Defines.GetHighScore(level) == 0)
            {
                Defines.SetLevelScore(level, 100);
            }
        }
        foreach (string key in new[] { "Gizmo", "FPTut", "FPTut1", "Powerup" })
        {
            if (!Defines.KnownTutorials.Contains(key))
            {
                Defines.KnownTutorials.Add(key);
            }
        }
        StartedGame.Click("MainMenuGroup/FreePlay", 1f);
        Assert.Equal("GizmoFreePlay", ScreenManager.TopScreenName);
    }

    /// <summary>No move until the spawn column is full and the game offers to play on.</summary>
    static void RunUntilFull()
    {
        for (int i = 0; i < 120 && ScreenManager.TopScreenName != "LastChanceFP"; i++)
        {
            EngineHost.Run(1f);
        }
        Assert.Equal("LastChanceFP", ScreenManager.TopScreenName);
        Assert.NotNull(Gridv2.Grid.GetBlockBase(Gridv2.Grid.SpawnX, Gridv2.Grid.GRID_HEIGHT - 1));
    }

    /// <summary>
    /// Out of the game, back on the main menu, with the progress, counts, free plays, tutorials and
    /// the day's challenge as before (put back before the menu reads the progress).
    /// </summary>
    void BackToMenu()
    {
        Defines.KnownTutorials.Clear();
        Defines.KnownTutorials.AddRange(Known);
        CloudAndPrefs.Set(PrefName.ScoreData, new Dictionary<string, object>(Scores));
        foreach (KeyValuePair<PrefName, int> count in Had)
        {
            CloudAndPrefs.Set(count.Key, count.Value);
        }
        MB_Analytics.ClearMetrixData();
        for (int i = 0; i < Played; i++)
        {
            MB_Analytics.IncrementPersistantEvent("FreePlayPlay");
        }
        DailyChallengeMAnager.ClearDC();
        StartedGame.BackToMenu();
    }

    [Fact]
    public void FreePlayShowsTheChallengeAndItsRewardAndEndsOnAFullColumnKeepingItsBestScore()
    {
        try
        {
            int best = Defines.GetHighScore(-1);
            Open();
            bool open = DailyChallengeMAnager.AllowDailyChallenge();
            ICondition challenge = open ? DailyChallengeMAnager.GetTempCondition() : DailyChallengeMAnager.GetTempNextCondition();
            Assert.True(StartedGame.Part("Challenge/Icon/" + challenge.IconName).activeSelf);
            Assert.Equal(open, StartedGame.Part("Challenge/Current").activeSelf);

            StartedGame.Click("Gizmos/Animate/Play", 3f);
            Assert.Equal(-1, Spawner.LoadedLevel);
            Assert.Equal(open, StartedGame.Part("Banner/DailyChallenge/Holder").activeSelf);
            if (open)
            {
                Assert.True(StartedGame.Part("Banner/DailyChallenge/Holder/Reward/" + DailyChallengeMAnager.GetButtonNameForReward()).activeSelf);
            }
            StartedGame.Click("Banner", 1f);
            RunUntilFull();

            int score = Spawner.Score;
            bool met = Spawner.GameConditions.WC != null && Spawner.GameConditions.WC.RunCondition();
            StartedGame.Click("LastChance/Animation/QuitHolder/Quit", 1f);
            Assert.Equal(Mathf.Max(best, score), Defines.GetHighScore(-1));
            Assert.Equal(met, ScreenManager.TopScreenName == "DailyChallengereward");
        }
        finally
        {
            BackToMenu();
        }
    }

    /// <summary>
    /// Meeting a challenge takes hundreds of pieces, so the game's challenge is swapped for one met
    /// from the first piece (one pressure stage); its reward is still the slot's.
    /// </summary>
    [Fact]
    public void AMetChallengeGrantsItsRewardOnceAndTheNextGameHasNone()
    {
        try
        {
            Open();
            Assert.True(DailyChallengeMAnager.AllowDailyChallenge());
            StartedGame.Click("Gizmos/Animate/Play", 3f);
            string reward = DailyChallengeMAnager.GetButtonNameForReward();
            int had = DailyChallengeMAnager.CurrentAmountForReward();
            Spawner.GameConditions = new Conditions(new Condition.StageCount(1), Spawner.GameConditions.LC);
            StartedGame.Click("Banner", 1f);
            RunUntilFull();
            StartedGame.Click("LastChance/Animation/QuitHolder/Quit", 3f);

            Assert.Equal("DailyChallengereward", ScreenManager.TopScreenName);
            int has = DailyChallengeMAnager.CurrentAmountForReward();
            // The reward screen shows the next slot's challenge; the reward granted is still this one's.
            Assert.Equal(reward, DailyChallengeMAnager.GetButtonNameForReward());
            Assert.True(has > had);
            Assert.False(DailyChallengeMAnager.AllowDailyChallenge());
            // Nor after a restart, when only the save remembers it.
            DailyChallengeMAnager.ClearDC();
            Assert.Null(DailyChallengeMAnager.GetTempCondition());

            // Played again from the game, as its tally replays it: the boost screen shows the next
            // slot's challenge, and the game has none.
            ScreenManager.AddScreen("GizmoFreePlay", new Hashtable { { "Level", "-1" }, { "FromTally", true } });
            EngineHost.Run(1f);
            Assert.True(StartedGame.Part("Challenge/Next").activeSelf);
            StartedGame.Click("Gizmos/Animate/Play", 3f);
            Assert.Null(Spawner.GameConditions.WC);
            Assert.False(StartedGame.Part("Banner/DailyChallenge/Holder").activeSelf);
            StartedGame.Click("Banner", 1f);
            RunUntilFull();
            StartedGame.Click("LastChance/Animation/QuitHolder/Quit", 3f);
            Assert.NotEqual("DailyChallengereward", ScreenManager.TopScreenName);
            Assert.Equal(has, DailyChallengeMAnager.CurrentAmountForReward());
        }
        finally
        {
            BackToMenu();
        }
    }
}
