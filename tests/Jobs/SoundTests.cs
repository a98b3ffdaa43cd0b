/*
 * Finds the playing main-menu song by scanning every object for a playing AudioInstance with a
 * matching event name, then clicks the hud's sound button twice. Muting drops the song to zero
 * volume while it keeps playing, and an effect created while muted also starts at zero.
 */
using UnityEngine;
using Xunit;

/// <summary>The main menu's mute button over the song and the effects that play.</summary>
public class SoundTests : IClassFixture<StartedGame>
{
    static AudioInstance Playing(string name)
    {
        foreach (GameObject go in EngineHost.AllObjects)
        {
            AudioInstance sound = go.GetComponent<AudioInstance>();
            if (sound && sound.Definition.EventName == name && sound.IsPlaying)
            {
                return sound;
            }
        }
        return null;
    }

    [Fact]
    public void MuteButtonSilencesSongAndEffectsAndShowsItUntilClickedAgain()
    {
        AudioInstance song = Playing("MainMenuBG");
        float volume = song.Volume;
        try
        {
            StartedGame.Click("Hud/Sound");
            Assert.Equal(0f, song.Volume);
            Assert.True(song.IsPlaying);
            Assert.Equal(0f, AudioLibrary.CreateAudio("WinBanner").Volume);
            Assert.True(StartedGame.Part("Hud/Sound/Off").activeInHierarchy);

            StartedGame.Click("Hud/Sound");
            Assert.Equal(volume, song.Volume);
            Assert.True(StartedGame.Part("Hud/Sound/On").activeInHierarchy);
        }
        finally
        {
            // Both channels are unmuted directly, so a failed assertion between the clicks cannot
            // leave later classes muted.
            AudioLibrary.SetMutted(AudioType.SFX, false);
            AudioLibrary.SetMutted(AudioType.Ambient, false);
        }
    }
}
