/*
 * Keeps a static table of AudioEntry definitions keyed by event name, read from the Resources
 * asset "Audio/Definitions". Init is a coroutine: it parses the JSON over several frames and skips
 * unusable entries. It then registers the rest for lazy loading through MemoryManager, or loads
 * each clip at once and plays a muted throwaway instance. In managed mode, GetAudioDefine asks
 * MemoryManager to cache entries without a clip, and the handlers below load or unload them.
 * Lookups depend on Init having finished.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using MiniJSON;
public class AudioCatelog
{
	
	private static Dictionary<string,AudioEntry> Defines = new Dictionary<string, AudioEntry>();
	/// <summary>
	/// Each read builds a new empty entry.
	/// </summary>
	public static AudioEntry Default
	{ 
	    get
        {
			if (AudioLibrary.EnableGlobalLogging)
			Console.Log("Still using default catelog!!");
			return new AudioEntry();
        }
    }
	public static IEnumerator Init()
	{
		List<AudioEntry> loaded = new List<AudioEntry>();
		TextAsset ta = Resources.Load ("Audio/Definitions") as TextAsset;
		if(ta)
		{
			List<object> des = new List<object>();
			IEnumerator wait = Json.AsyncParser.BeginParse(ta.text, (o)=>{des = o as List<object>;});
			while(wait.MoveNext()) yield return 0;
			foreach (object item in des)
			{
				AudioEntry ae = new AudioEntry();
				ae.Deserialize(item as Dictionary<string, object>);
				loaded.Add (ae);
			}
		}
		
		Console.Log("Loading Audio");
		
		// Clearing here means a repeated Init replaces the table.
		Defines.Clear();
		if(MemoryManager.UseManager)
			MemoryManager.SubscribeTypeHandler(MemoryLoader.Type.Audio, LoadInstanceIntoMemory, RecycleFromMemory);
		
		foreach (AudioEntry entry in loaded)
		{
			// A path of exactly "Audio/" comes from an empty "R" value.
			if(entry.EventName == string.Empty || entry.EventName == "DefaultName" || entry.ResourcesPath=="Audio/" || entry.ResourcesPath == string.Empty)
			{
				continue;
			}
			if(MemoryManager.UseManager)
			{
				// Dictionary.Add throws on a duplicate EventName, which ends Init.
				Defines.Add(entry.EventName, entry);
			}
			else
			{	
				AudioClip clip = Resources.Load (entry.ResourcesPath) as AudioClip;
				// A clip that fails to load drops the entry only in play mode; in the editor
				// outside play mode the entry is kept without a clip.
				if(!clip && Application.isPlaying)
				{
					if (!string.IsNullOrEmpty (entry.ResourcesPath))
					{
						Console.LogWarning("Failed to load path:" + entry.ResourcesPath + " for " + entry.EventName);
					}
					continue;
				}
				entry.Audio = clip;
				Defines.Add(entry.EventName,entry);
				if(Application.isEditor && !Application.isPlaying)
				   continue;
				// The muted, zero-volume instance is destroyed after one second.
				GameObject go =AudioInstance.Create(entry,false);
				go.GetComponent<AudioInstance>().Mute = true;
				go.GetComponent<AudioInstance>().Volume=0;
				GameObject.Destroy(go,1);
			}
		}
		
	}
	public static GameObject LoadInstanceIntoMemory(string ID, out bool AddToGroup)
	{
		// Always true.
		AddToGroup = true;
		AudioEntry entry = Defines[ID];
		AudioClip clip = Resources.Load (entry.ResourcesPath) as AudioClip;

		// On a failed load the entry keeps whatever clip it had.
		if(!clip&& !string.IsNullOrEmpty (entry.ResourcesPath))
		{
			Console.LogWarning("Failed to load path:" + entry.ResourcesPath + " for " + entry.EventName);
		}
		else
		{
			entry.Audio = clip;
		}
		Defines[ID]  = entry;
		AudioInstance inst = AudioLibrary.CreateAudio(ID);
		inst.Mute = true;
		inst.Volume=0;
		inst.Stop();
		return inst.gameObject;
		
	}
	public static void RecycleFromMemory(string ID)
	{
		AudioEntry e = Defines[ID];
		// Unloads the clip asset, which the engine loads again when it is next played.
		Resources.UnloadAsset(e.Audio);
		Defines[ID] = e;
		
	}
	public static AudioEntry GetAudioDefine(string keyword)
	{
		// Unknown keywords return null.
		if(!Defines.ContainsKey(keyword))
			return null;
		if(!Defines[keyword].Audio)
		{
			MemoryManager.Cache(MemoryLoader.Type.Audio, keyword);

			
		}
		return Defines[keyword];
	}
	/// <summary>
	/// Parses the whole file in one call, and returns an empty list when the asset is missing.
	/// </summary>
	static List<AudioEntry> LoadAudioFromFile()
	{
		TextAsset ta = Resources.Load ("Audio/Definitions") as TextAsset;
		if(!ta)
		{
			
			return new List<AudioEntry>();
		}
		List<AudioEntry> loaded = new List<AudioEntry>();
		List<object> des = null;
			
		des = Json.Deserialize (ta.text) as List<object>;
		foreach (object item in des)
		{
			AudioEntry ae = new AudioEntry();
			ae.Deserialize(item as Dictionary<string, object>);
			loaded.Add (ae);
		}
		return loaded;
	}
}
