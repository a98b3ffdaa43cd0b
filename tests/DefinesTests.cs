using System;
using System.Collections;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class DefinesTests : EngineTest
{
    /// <summary>
    /// Runs coroutines for CloudAndPrefs.Init, as the start's splash object does.
    /// </summary>
    public class Splash : MonoBehaviour
    {
    }

    /// <summary>
    /// CloudAndPrefs.Init can run once in a process (the first test to need it runs it); each test
    /// then starts from the defaults.
    /// </summary>
    internal static void LoadPrefs()
    {
        try
        {
            Defines.GetHighScore(0);
        }
        catch (System.Collections.Generic.KeyNotFoundException)
        {
            Initalizer.SplashInstance = new GameObject("Splash").AddComponent<Splash>();
            Initalizer.SplashInstance.StartCoroutine(CloudAndPrefs.Init());
            EngineHost.Run(0.5f);
        }
        CloudAndPrefs.Clear();
    }

    [Fact]
    public void NewHighScoreRaisesCurrentLevelAndTellsListeners()
    {
        LoadPrefs();
        int told = 0;
        Action<int> listener = level => told = level;
        Defines.ScoreDataChanged += listener;

        Defines.SetLevelScore(1, 500);
        Defines.SetLevelScore(2, 700);
        Assert.Equal(3, Defines.CurrentLevel);
        Assert.Equal(2, told);

        // A lower score keeps the high score; free play tells with -1 but is no map level.
        told = 0;
        Defines.SetLevelScore(2, 100);
        Defines.SetLevelScore(-1, 100000);
        Defines.ScoreDataChanged -= listener;
        Assert.Equal(700, Defines.GetHighScore(2));
        Assert.Equal(-1, told);
        Assert.Equal(3, Defines.CurrentLevel);
    }

    [Fact]
    public void ChapterCheckFollowsTheFurthestLevelButWaitsAtAGate()
    {
        LoadPrefs();
        for (int level = 1; level <= 16; level++)
        {
            Defines.SetLevelScore(level, 100);
        }
        CloudAndPrefs.DoubleCheckChapter();
        Assert.Equal(1, Defines.CurrentChapter);

        Defines.SetLevelScore(17, 100);
        CloudAndPrefs.DoubleCheckChapter();
        Assert.Equal(2, Defines.CurrentChapter);
    }

    [Fact]
    public void SpentEnergyComesBackOverTimeAndStopsAtFive()
    {
        LoadPrefs();
        Defines.Energy -= 2;
        float period = Defines.SecondsTillNextEnergy;
        Assert.Equal(3, Defines.Energy);
        Assert.InRange(period, 60f, 3600f);

        CloudAndPrefs.Set(PrefName.TimeSinceLastEnergy, DateTime.Now.AddSeconds(-1.5f * period).ToString());
        Assert.Equal(4, Defines.Energy);
        Assert.InRange(Defines.SecondsTillNextEnergy, 0.4f * period, 0.6f * period);

        CloudAndPrefs.Set(PrefName.TimeSinceLastEnergy, DateTime.Now.AddSeconds(-10 * period).ToString());
        Assert.Equal(5, Defines.Energy);
        Assert.Equal(-1f, Defines.SecondsTillNextEnergy);
    }

    [Fact]
    public void RewardPacksForLivesAndRainbowsGrantThem()
    {
        LoadPrefs();
        IEnumerator init = StoreDefinitions.Init();
        while (init.MoveNext())
        {
        }
        Defines.Energy = 2;

        // Rewards 12 ("Lives") and 15 ("Rainbows") are granted as store packs reward + 50.
        Store.UnlockForFree(12 + 50);
        Store.UnlockForFree(15 + 50);

        Assert.Equal(3, Defines.Energy);
        Assert.Equal(1, Defines.GizmoRainbowGenerator);
    }
}
