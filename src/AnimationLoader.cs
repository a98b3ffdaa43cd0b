/*
 * Keeps sprite atlases loaded from Resources to match named game states, and exposes every loaded
 * sprite through one name-keyed dictionary. SwapState turns the requested states into a list of
 * atlas names and first unloads atlases that are no longer needed. It then loads the missing
 * atlases synchronously by draining the LoadSprites coroutine. Master records which sprite names
 * came from which atlas, so unloading can remove exactly those names from Sprites. LowRez selects
 * the atlas variant through ResolutionTag, so it must be set before atlases are loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class AnimationLoader
{
	/// <summary>
	/// Flat lookup of sprites from all loaded atlases, keyed by sprite name, so names must be
	/// unique across atlases loaded together.
	/// </summary>
	public static Dictionary<string, Sprite> Sprites = new Dictionary<string, Sprite>();

	/// <summary>
	/// Atlas name to the sprites that atlas actually added to Sprites; entries without it are
	/// skipped when unloading.
	/// </summary>
	static Dictionary<string, Dictionary<string, Sprite>> Master = new Dictionary<string, Dictionary<string, Sprite>>();
	static Dictionary<string, bool> IsInUse = new Dictionary<string, bool>();
	/// <summary>
	/// Maps a state to the atlases it needs, e.g. "Game" needs the Gameplay and Tutorial atlases.
	/// </summary>
	static Dictionary<string, string[]> StateLookUp = new Dictionary<string, string[]>{
		{"LevelMenu",new string[]{"Tutorial","Title"}},
		{"Game",new string[]{"Gameplay","Tutorial"}},
		{"Tutorial",new string[]{"Tutorial"}},
		{"Ch1",new string[]{"Ch1"}},
		{"Ch2",new string[]{"Ch2"}},
		{"Ch3",new string[]{"Ch3"}},
		{"Ch4",new string[]{"Ch4"}},
		{"Ch5",new string[]{"Ch5"}},
		{"Ch6",new string[]{"Ch6"}}
	};


	/// <summary>
	/// An atlas name is added only after all of its sprites have been added.
	/// </summary>
	static List<string> CurrentlyLoaded = new List<string>();
	/// <summary>
	/// Rebuilt by every SwapState call and read by DestoryUnused.
	/// </summary>
	static List<string> StateRequired = new List<string>();

	public static bool LowRez = false;

	/// <summary>
	/// Loads the LevelMenu atlases in full on the first step, then ends.
	/// </summary>
	public static IEnumerator Init()
	{
		AnimationLoader.SwapState("LevelMenu");
		yield break;
	}

	public static bool HasAtlasLoaded(string Atlas)
	{
		return CurrentlyLoaded.Contains(Atlas);
	}

	/// <summary>
	/// True as soon as any atlas of any given state is missing; unknown states log an error and
	/// count as not needing a load.
	/// </summary>
	public static bool NeedToRecache(params string[] State)
	{
		bool NeedCache = false;
		for(int i = 0;i<State.Length;i++)
		{
			NeedCache = NeedCache || NeedToRecache_INT(State[i]);
			if(NeedCache) break;
		}
		return NeedCache;
	}

	static bool NeedToRecache_INT(string State)
	{
		if(!StateLookUp.ContainsKey(State))
		{
			Debug.LogError("Unknown AnimationLoader State!");
			return false;
		}

		for(int i = 0;i<StateLookUp[State].Length;i++)
		{
			if(CurrentlyLoaded.Contains(StateLookUp[State][i])) continue;
			return true;
		}
		return false;

	}

	/// <summary>
	/// Suffix after "@" in the atlas resource path.
	/// </summary>
	public static string ResolutionTag
	{
		get
		{
			if(LowRez) return "Low";
			return "High";
		}
	}

	/// <summary>
	/// Unloading runs before loading, so sprite names freed by outgoing atlases do not count as
	/// duplicates for incoming ones.
	/// </summary>
	public static void SwapState(params string[] State)
	{
		StateRequired = new List<string>();
		for(int i = 0;i<State.Length;i++)
		{
			if(!StateLookUp.ContainsKey(State[i]))
			{
				Debug.LogError("Unknown AnimationLoader State! " + State[i]);
				continue;
			}
			for(int j = 0;j<StateLookUp[State[i]].Length;j++)
			{
				// Deduplicates shared atlases, e.g. SwapState("LevelMenu","Tutorial") requires
				// only Tutorial and Title.
				if(!StateRequired.Contains(StateLookUp[State[i]][j]))
				{
					StateRequired.Add(StateLookUp[State[i]][j]);
				}
			}
		}
		AnimationLoader.DestoryUnused();
		for(int i = 0;i<StateRequired.Count;i++)
		{
			if(!CurrentlyLoaded.Contains(StateRequired[i]))
			{
				// MoveNext is called until the coroutine ends, so its yields only split steps and
				// the whole atlas loads within this call.
				IEnumerator e = AnimationLoader.LoadSprites(StateRequired[i]);
				while(e.MoveNext());
			}
				
		}

	}

	public static void DestoryUnused()
	{
		// Names are collected first and removed afterwards, because removing from CurrentlyLoaded
		// inside the index loop would skip entries.
		List<string> Remove = new List<string>(CurrentlyLoaded.Count);
		string Target = string.Empty;
		for(int i = 0;i<CurrentlyLoaded.Count;i++)
		{
			if(StateRequired.Contains(CurrentlyLoaded[i])) continue;
			// Atlases missing from Master are left in CurrentlyLoaded.
			if(!Master.ContainsKey(CurrentlyLoaded[i])) continue;
			Target = CurrentlyLoaded[i];
			Dictionary<string, Sprite> atlas = Master[Target];
			foreach (KeyValuePair<string, Sprite> k in atlas)
			{
				Sprites.Remove(k.Key);
			}
			Master.Remove(Target);
			Remove.Add(Target);
		}
		for(int i = 0;i<Remove.Count;i++)
		{
			CurrentlyLoaded.Remove(Remove[i]);
		}

	}


	static IEnumerator LoadSprites(string path)
	{
		if(Master.ContainsKey(path)) yield break;
		Sprite[] sp = Resources.LoadAll<Sprite>("SpriteAtlases/" + path + "@" +AnimationLoader.ResolutionTag);
		if(sp == null)
		{
			Debug.LogError("Unable to load Atlas SpriteAtlases/" + path + "@" +AnimationLoader.ResolutionTag);
			yield break;
		}
		yield return 0;
		Master.Add(path,new Dictionary<string, Sprite>());
		int Count = 0; 
		for(int i = 0;i<sp.Length;i++)
		{
			if(Sprites.ContainsKey(sp[i].name))
			{
				Debug.LogError("trying to import a sprite with a Duplicate name! " + sp[i].name + ":" + path);
			}else{
				Master[path].Add(sp[i].name,sp[i]);
				Sprites.Add(sp[i].name,sp[i]);
				Count++; 
				// Yields after the 11th added sprite, then after every further 10 (21st, 31st,
				// ...), because the counter drops back to 1.
				if(Count > 10)
				{
					yield return 0;
					Count -= 10;
				}
			}

		}

		CurrentlyLoaded.Add(path);

	}

}
