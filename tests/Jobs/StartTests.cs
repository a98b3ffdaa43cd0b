/*
 * Checks the game as the fixture left it right after the start; the collection orderer runs this
 * class before any other. SongPlaying scans every object for a playing AudioInstance of the given
 * event. The first test reads the stack, hud, songs and which root objects exist. The second opens
 * free play over the menu and closes it, checking that Play is blocked only while that screen
 * covers it.
 */
using UnityEngine;
using Xunit;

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

    [Fact]
    public void StartsOnTheMainMenuWithItsMusic()
    {
        Assert.Equal(1, ScreenManager.ScreenCount);
        Assert.Equal("LevelMenu", ScreenManager.TopScreenName);
        Assert.Equal("LevelMenu", ScreenManager.currentState);
        Assert.True(EngineHost.IsClickable(StartedGame.Part("MainMenuGroup/Play")));
        // Five lives, as the fresh start with no saved values leaves them.
        Assert.Equal("Lives 5", StartedGame.Part("Hud/Lives/Count").GetComponent<UILabel>().text);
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
        GameObject play = StartedGame.Part("MainMenuGroup/Play");
        Assert.True(EngineHost.Click(StartedGame.Part("MainMenuGroup/FreePlay")));
        EngineHost.Run(0.2f);
        Assert.Equal(2, ScreenManager.ScreenCount);
        Assert.Equal("FreePlayWait", ScreenManager.TopScreenName);
        Assert.False(EngineHost.IsClickable(play));

        Assert.True(EngineHost.Click(StartedGame.Part("Close")));
        EngineHost.Run(0.2f);
        Assert.Equal(1, ScreenManager.ScreenCount);
        Assert.Equal("LevelMenu", ScreenManager.TopScreenName);
        Assert.True(EngineHost.IsClickable(play));
    }
}
