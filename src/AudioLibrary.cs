using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays sounds by event name from the AudioCatelog definitions, and keeps the mute setting of each
/// AudioType in PlayerPrefs so that it survives a restart.
/// </summary>
public class AudioLibrary
{
    public static bool EnableGlobalLogging;

    /// <summary>
    /// Every sound made here, so that a change of mute reaches the ones still playing.
    /// </summary>
    private static List<AudioInstance> Created = new List<AudioInstance>();

    /// <summary>
    /// An unknown name plays the catalogue's default entry, which has no clip.
    /// </summary>
    public static AudioInstance CreateAudio(string name)
    {
        AudioEntry e = AudioCatelog.GetAudioDefine(name) ?? AudioCatelog.Default;
        AudioInstance inst = AudioInstance.Create(e, e.LogEvent).GetComponent<AudioInstance>();
        Created.RemoveAll(a => a == null);
        Created.Add(inst);
        return inst;
    }

    /// <summary>
    /// The default entry has no path, which gives no clip.
    /// </summary>
    public static AudioClip LoadAudio(string resourcesPath)
    {
        if (string.IsNullOrEmpty(resourcesPath))
            return null;
        return Resources.Load(resourcesPath) as AudioClip;
    }

    /// <summary>
    /// Nothing sets a volume per type, so every type plays at full volume.
    /// </summary>
    public static float GetVolume(AudioType type)
    {
        return 1;
    }

    public static bool GetIsMutted(AudioType type)
    {
        return PlayerPrefs.GetInt("AudioLibrary_Mutted_" + type, 0) == 1;
    }

    /// <summary>
    /// Saves the setting and applies it at once to the playing sounds of that type.
    /// </summary>
    public static void SetMutted(AudioType type, bool mutted)
    {
        PlayerPrefs.SetInt("AudioLibrary_Mutted_" + type, mutted ? 1 : 0);
        Created.RemoveAll(a => a == null);
        foreach (AudioInstance a in Created)
        {
            if (a.Type == type)
                a.Volume = GetVolume(type);
        }
    }
}
