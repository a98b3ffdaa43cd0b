using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class AudioTests : EngineTest
{
    static void Drain(IEnumerator e)
    {
        while (e.MoveNext())
        {
        }
    }

    [Fact]
    public void NamedSoundPlaysForItsClipAndGoesAway()
    {
        Drain(AudioCatelog.Init());

        AudioInstance win = AudioLibrary.CreateAudio("WinBanner");
        Assert.True(win.IsPlaying);
        Assert.Equal("WinBanner", win.Clip.name);
        Assert.Equal(AudioLibrary.GetVolume(AudioType.SFX), win.Volume);

        EngineHost.Run(1.1f);
        Assert.False(win.IsPlaying);
        EngineHost.Run(1.1f);
        Assert.True(win == null);

        AudioInstance unknown = AudioLibrary.CreateAudio("NoSuchSound");
        Assert.False(unknown.IsPlaying);
    }

    [Fact]
    public void MuteButtonSilencesPlayingSoundsAndIsKeptOverRestart()
    {
        string prefs = Path.Combine(Path.GetTempPath(), "AudioTests-" + System.Guid.NewGuid() + ".prefs");
        PlayerPrefs.FilePath = prefs;
        Drain(AudioCatelog.Init());
        AudioInstance song = AudioLibrary.CreateAudio("MainMenuBG");
        GameObject button = new GameObject("Mute");
        button.AddComponent<BoxCollider>();
        button.AddComponent<Button_MuteAllAudio>();

        EngineHost.Click(button);
        Assert.Equal(0f, song.Volume);
        Assert.True(song.IsPlaying);
        Assert.Equal(0f, AudioLibrary.CreateAudio("WinBanner").Volume);

        PlayerPrefs.FilePath = null;
        Assert.False(AudioLibrary.GetIsMutted(AudioType.SFX));
        PlayerPrefs.FilePath = prefs;
        Assert.True(AudioLibrary.GetIsMutted(AudioType.SFX) && AudioLibrary.GetIsMutted(AudioType.Ambient));

        EngineHost.Click(button);
        Assert.Equal(1f, song.Volume);
        File.Delete(prefs);
    }

    [Fact]
    public void EntryWrittenAndReadKeepsItsPath()
    {
        AudioEntry e = new AudioEntry();
        e.Deserialize(new Hashtable { { "E", "Pop" }, { "R", "Pop" } });
        AudioEntry again = new AudioEntry();
        again.Deserialize(e.Serialize());
        Assert.Equal("Audio/Pop", again.ResourcesPath);
    }
}
