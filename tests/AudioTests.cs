/*
 * Runs the audio catalog's setup, then checks the audio library's named sounds: one plays its
 * clip, stops and is removed; an unknown name does not play; a recycled name plays again; an entry
 * keeps its path through Serialize and Deserialize. Drain steps an enumerator to its end on the
 * calling thread, with no frame passing between yields.
 */
using System.Collections;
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

        // The 1.1 s run is expected to outlast the clip, so the instance has stopped; a second run
        // of the same length is needed before the instance compares equal to null.
        EngineHost.Run(1.1f);
        Assert.False(win.IsPlaying);
        EngineHost.Run(1.1f);
        Assert.True(win == null);

        AudioInstance unknown = AudioLibrary.CreateAudio("NoSuchSound");
        Assert.False(unknown.IsPlaying);
    }

    [Fact]
    public void RecycledSoundPlaysAgainWhenNextAsked()
    {
        Drain(AudioCatelog.Init());
        AudioLibrary.CreateAudio("WinBanner");
        // One step after recycling lets the catalog act on the recycle before the same name is
        // asked for again.
        AudioCatelog.RecycleFromMemory("WinBanner");
        EngineHost.Step();
        Assert.True(AudioLibrary.CreateAudio("WinBanner").IsPlaying);
    }

    [Fact]
    public void EntryWrittenAndReadKeepsItsPath()
    {
        AudioEntry e = new AudioEntry();
        e.Deserialize(new Hashtable { { "E", "Pop" }, { "R", "Pop" } });
        AudioEntry again = new AudioEntry();
        // The written table is read back into a fresh entry, so the path must come from the
        // serialized values alone; here "Pop" gives "Audio/Pop".
        again.Deserialize(e.Serialize());
        Assert.Equal("Audio/Pop", again.ResourcesPath);
    }
}
