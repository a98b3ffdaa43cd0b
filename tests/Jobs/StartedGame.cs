using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game started once through Initalizer, as the example starts it, with no saved values. The
/// start's classes keep static state, so it runs once a process, as in the engine: every test of
/// this project plays on from where the last one left the game.
/// </summary>
public class StartedGame
{
    public StartedGame()
    {
        EngineHost.Reset();
        PlayerPrefs.FilePath = null;
        PlayerPrefs.DeleteAll();
        new GameObject("Initalizer").AddComponent<Initalizer>();
        EngineHost.Run(2f);
    }

    /// <summary>An active object of the top screen by its path.</summary>
    public static GameObject Part(string path)
    {
        return ScreenManager.TopScreen.transform.Find(path).gameObject;
    }

    /// <summary>Clicks an object of the top screen as the UI camera would, then runs S seconds.</summary>
    public static void Click(string path, float seconds = 0.5f)
    {
        Assert.True(EngineHost.Click(Part(path)), path + " can't be clicked");
        EngineHost.Run(seconds);
    }
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<StartedGame>
{
}
