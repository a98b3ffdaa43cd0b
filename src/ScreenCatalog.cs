/*
 * Loads screen definitions from a JSON text resource into a static name-to-definition lookup and a
 * list of names. Init must run first, as a coroutine. It parses the file, then takes one of two
 * paths. With MemoryManager on, it registers load and recycle callbacks under type 3 and leaves
 * prefabs unloaded. Otherwise it loads each prefab at once. GetScreenDef requests caching from
 * MemoryManager when a definition has no live object. State root objects are found by scene name
 * and cached per state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScreenCatalog
{
	/// <summary>
	/// Maps each state name to the scene object found for it. An entry whose object was destroyed
	/// is looked up again on the next request.
	/// </summary>
	private static Dictionary<string, GameObject> CachedStateObjectList = new Dictionary<string, GameObject>();

	private static Dictionary<string, ScreenDefinition> ScreenLookup = new Dictionary<string, ScreenDefinition>();

	/// <summary>
	/// Holds only definitions that passed Init's filter, in file order.
	/// </summary>
	public static List<string> Names = new List<string>();

	private static ScreenCatalogProperties Props;

	public static IEnumerator Init()
	{
		LoadScreensFromFile();
		// Yielding here splits parsing and registration across separate frames.
		yield return 0;
		if (MemoryManager.UseManager)
		{
			MemoryManager.SubscribeTypeHandler(3, LoadInstanceIntoMemory, RecycleFromMemory);
		}
		foreach (ScreenDefinition definition in Props.Definitions)
		{
			// Skips entries with an empty name, the placeholder "DefaultName", or a null path. A
			// duplicate ScreenName makes Add throw.
			if (definition.ScreenName == string.Empty || definition.ScreenName == "DefaultName" || definition.ResourcesPath == null)
			{
				continue;
			}
			if (MemoryManager.UseManager)
			{
				// Only the definition is stored here. ScreenObj stays empty until GetScreenDef
				// asks MemoryManager to cache it.
				ScreenLookup.Add(definition.ScreenName, definition);
				Names.Add(definition.ScreenName);
			}
			else
			{
				// This path is used as written, whereas LoadInstanceIntoMemory prefixes
				// "UI/Screens/".
				GameObject prefab = Resources.Load(definition.ResourcesPath) as GameObject;
				if (!prefab)
				{
					Console.LogWarning("Failed to load path:" + definition.ResourcesPath + " for " + definition.ScreenName);
					continue;
				}
				definition.ScreenObj = prefab;
				ScreenLookup.Add(definition.ScreenName, definition);
				Names.Add(definition.ScreenName);
			}
		}
		yield return 0;
	}

	/// <summary>
	/// Throws for an ID that is not in ScreenLookup. On success it stores a scene instance, not the
	/// prefab, as ScreenObj. On failure it logs a warning and returns the loaded result without
	/// instantiating it. AddToGroup is always false.
	/// </summary>
	public static GameObject LoadInstanceIntoMemory(string ID, out bool AddToGroup)
	{
		AddToGroup = false;
		ScreenDefinition screenDefinition = ScreenLookup[ID];
		GameObject screen = Resources.Load("UI/Screens/" + screenDefinition.ResourcesPath) as GameObject;
		if (!screen || string.IsNullOrEmpty(screenDefinition.ResourcesPath))
		{
			Console.LogWarning("Failed to load path:" + screenDefinition.ResourcesPath + " for " + ID);
		}
		else
		{
			screen = UnityEngine.Object.Instantiate(screen);
			screenDefinition.ScreenObj = screen;
		}
		ScreenLookup[ID] = screenDefinition;
		return screen;
	}

	public static void RecycleFromMemory(string ID)
	{
		ScreenDefinition screenDefinition = ScreenLookup[ID];
		// ScreenObj keeps the destroyed reference. Unity's bool check treats it as false, so
		// GetScreenDef will request caching again.
		UnityEngine.Object.Destroy(screenDefinition.ScreenObj);
		ScreenLookup[ID] = screenDefinition;
	}

	public static void InitStates()
	{
		List<string> states = new List<string>();
		foreach (ScreenDefinition definition in Props.Definitions)
		{
			// Collects each distinct StateName among the valid definitions.
			if (!(definition.ScreenName == string.Empty) && !(definition.ScreenName == "DefaultName") && definition.ResourcesPath != null && !states.Contains(definition.StateName))
			{
				states.Add(definition.StateName);
			}
		}
		foreach (string state in states)
		{
			GameObject stateObject = GetStateObject(state);
			if (stateObject)
			{
				// Hides every state root that was found.
				stateObject.SetActive(false);
			}
		}
	}

	public static GameObject GetStateObject(string State)
	{
		// Unity's null comparison makes a destroyed cached object fall through to a fresh Find.
		if (CachedStateObjectList.ContainsKey(State) && CachedStateObjectList[State] != null)
		{
			return CachedStateObjectList[State];
		}
		// Throws if StateObjects has no entry for the state. GameObject.Find only returns active
		// objects.
		GameObject stateObject = GameObject.Find(Props.StateObjects[State]);
		if (!stateObject)
		{
			Console.LogWarning("Unable to find object for state : " + State + " and name " + Props.StateObjects[State]);
			return null;
		}
		if (CachedStateObjectList.ContainsKey(State))
		{
			CachedStateObjectList[State] = stateObject;
		}
		else
		{
			CachedStateObjectList.Add(State, stateObject);
		}
		return CachedStateObjectList[State];
	}

	public static ScreenDefinition GetScreenDef(string Name)
	{
		if (!ScreenLookup.ContainsKey(Name))
		{
			return null;
		}
		// The same definition is returned whether or not the cache request produced an object.
		if (!ScreenLookup[Name].ScreenObj)
		{
			MemoryManager.Cache(3, Name);
		}
		return ScreenLookup[Name];
	}

	/// <summary>
	/// Same lookup without the cache request, so ScreenObj may be null or destroyed.
	/// </summary>
	public static ScreenDefinition GetScreenDefNoCache(string Name)
	{
		if (!ScreenLookup.ContainsKey(Name))
		{
			return null;
		}
		return ScreenLookup[Name];
	}

	public static GameObject GetScreen(string Name)
	{
		if (!ScreenLookup.ContainsKey(Name))
		{
			return null;
		}
		ScreenDefinition screenDefinition = ScreenLookup[Name];
		// When MemoryManager is in use, ScreenObj is already an instance, so this clones that
		// instance rather than the prefab.
		return UnityEngine.Object.Instantiate(screenDefinition.ScreenObj);
	}

	public static void LoadScreensFromFile()
	{
		Console.Log("Begin Load SC");
		TextAsset textAsset = Resources.Load("UI/DefinitionsPPD") as TextAsset;
		Console.Log("End Begin Load SC");
		// Props is replaced even when the asset is missing, leaving empty collections so Init
		// registers nothing.
		Props = new ScreenCatalogProperties();
		if (!textAsset)
		{
			return;
		}
		try
		{
			// Parse errors are logged, not rethrown. Props keeps whatever Deserialize filled
			// before the failure.
			Props.Deserialize(MiniJSON.Json.Deserialize(textAsset.text) as Dictionary<string, object>);
		}
		catch (Exception ex)
		{
			Console.LogError("Unable to load Screens : " + ex.Message + ":" + ex.StackTrace);
		}
	}
}
