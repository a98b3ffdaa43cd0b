using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("StartFirst", "Jobs.Tests")]

/// <summary>
/// The game started once through Initalizer, as the example starts it, with no saved values. The
/// start's classes keep static state, so it runs once a process, as in the engine: every test class
/// takes it as its fixture and plays on from where the last one left the game.
/// </summary>
public class StartedGame
{
    static bool Started;

    public StartedGame()
    {
        if (Started)
        {
            return;
        }
        Started = true;
        EngineHost.Reset();
        PlayerPrefs.FilePath = null;
        PlayerPrefs.DeleteAll();
        // One seed, so the pieces and boosts' random picks are the same in every run.
        Random.InitState(1);
        new GameObject("Initalizer").AddComponent<Initalizer>();
        EngineHost.Run(2f);
    }

    /// <summary>An active object of the top screen by its path.</summary>
    public static GameObject Part(string path)
    {
        return ScreenManager.TopScreen.transform.Find(path).gameObject;
    }

    /// <summary>
    /// Out of a game to the level menu, the screens over it closed and the map paged back to the
    /// main menu, where every test leaves the game.
    /// </summary>
    public static void BackToMenu()
    {
        if (ScreenManager.currentState == "Game")
        {
            ScreenManager.AddScreen("LevelMenu");
            EngineHost.Run(3f);
        }
        while (ScreenManager.TopScreen.name != "LevelMenu")
        {
            ScreenManager.RemoveScreen(ScreenManager.TopScreen, null, false);
        }
        EngineHost.Run(1f);
        for (int i = 0; i < 9 && LevelSelect.CurrentPageChapter != 0; i++)
        {
            EngineHost.Swipe(LevelSelect.CurrentPageChapter > 0 ? "right" : "left");
            EngineHost.Run(0.5f);
        }
    }

    /// <summary>Clicks an object of the top screen as the UI camera would, then runs S seconds.</summary>
    public static void Click(string path, float seconds = 0.5f)
    {
        Assert.True(EngineHost.Click(Part(path)), path + " can't be clicked");
        EngineHost.Run(seconds);
    }
}


/// <summary>
/// The start's own tests first, while the game is as it started; then the other classes by name,
/// so each plays on from the same state in every run.
/// </summary>
public class StartFirst : ITestCollectionOrderer
{
    public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
    {
        return testCollections.OrderBy(c => !c.DisplayName.EndsWith(" StartTests"))
            .ThenBy(c => c.DisplayName, System.StringComparer.Ordinal);
    }
}
