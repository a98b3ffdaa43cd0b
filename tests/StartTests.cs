using UnityEngine;
using Xunit;

/// <summary>
/// The game started once through Initalizer on a new scene with no saved values: the start's
/// classes keep static state, so it runs once a process, as in the engine.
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
}

[Collection("Engine")]
public class StartTests : IClassFixture<StartedGame>
{
    static bool SongPlaying(string name)
    {
        foreach (GameObject go in EngineHost.AllObjects)
        {
            AudioInstance song = go.GetComponent<AudioInstance>();
            if (song && song.Definition.EventName == name && song.IsPlaying)
            {
                return true;
            }
        }
        return false;
    }

    static GameObject Part(string path)
    {
        return ScreenManager.TopScreen.transform.Find(path).gameObject;
    }

    [Fact]
    public void StartsOnTheMainMenuWithItsMusic()
    {
        Assert.Equal(1, ScreenManager.ScreenCount);
        Assert.Equal("LevelMenu", ScreenManager.TopScreenName);
        Assert.Equal("LevelMenu", ScreenManager.currentState);
        Assert.True(EngineHost.IsClickable(Part("MainMenuGroup/Play")));
        Assert.Equal("Lives 5", Part("Hud/Lives/Count").GetComponent<UILabel>().text);
        Assert.True(SongPlaying("MainMenuBG"));
        Assert.False(SongPlaying("QuestBG"));
        // The map's state object is shown; the loading card and the grid's are hidden.
        Assert.NotNull(GameObject.Find("LevelSelect"));
        Assert.Null(GameObject.Find("Splash"));
        Assert.Null(GameObject.Find("Game"));
    }

    [Fact]
    public void FreePlayOpensItsScreenOverTheMenuAndCloseReturns()
    {
        GameObject play = Part("MainMenuGroup/Play");
        Assert.True(EngineHost.Click(Part("MainMenuGroup/FreePlay")));
        EngineHost.Run(0.2f);
        Assert.Equal(2, ScreenManager.ScreenCount);
        Assert.Equal("FreePlayWait", ScreenManager.TopScreenName);
        Assert.False(EngineHost.IsClickable(play));

        Assert.True(EngineHost.Click(Part("Close")));
        EngineHost.Run(0.2f);
        Assert.Equal(1, ScreenManager.ScreenCount);
        Assert.Equal("LevelMenu", ScreenManager.TopScreenName);
        Assert.True(EngineHost.IsClickable(play));
    }
}
