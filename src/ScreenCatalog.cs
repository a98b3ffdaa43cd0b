using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScreenCatalog
{
	private static Dictionary<string, GameObject> CachedStateObjectList = new Dictionary<string, GameObject>();

	private static Dictionary<string, ScreenDefinition> ScreenLookup = new Dictionary<string, ScreenDefinition>();

	public static List<string> Names = new List<string>();

	private static ScreenCatalogProperties Props;

	/// <summary>
	/// Coroutine, so the catalog must be loaded before the loop below reads Props.
	/// </summary>
	public static IEnumerator Init()
	{
		LoadScreensFromFile();
		yield return 0;
		if (MemoryManager.UseManager)
		{
			// With the memory manager on, prefabs are loaded lazily under type id 3. Without it,
			// every prefab is loaded up front below.
			MemoryManager.SubscribeTypeHandler(3, LoadInstanceIntoMemory, RecycleFromMemory);
		}
		foreach (ScreenDefinition definition in Props.Definitions)
		{
			// Placeholder or unpathed entries are skipped. A duplicate ScreenName throws from Add.
			if (definition.ScreenName == string.Empty || definition.ScreenName == "DefaultName" || definition.ResourcesPath == null)
			{
				continue;
			}
			if (MemoryManager.UseManager)
			{
				ScreenLookup.Add(definition.ScreenName, definition);
				Names.Add(definition.ScreenName);
			}
			else
			{
				GameObject gameObject = Resources.Load(definition.ResourcesPath) as GameObject;
				if (!gameObject)
				{
					Console.LogWarning("Failed to load path:" + definition.ResourcesPath + " for " + definition.ScreenName);
					continue;
				}
				definition.ScreenObj = gameObject;
				ScreenLookup.Add(definition.ScreenName, definition);
				Names.Add(definition.ScreenName);
			}
		}
		yield return 0;
	}

	/// <summary>
	/// Called by MemoryManager under type 3. It prefixes "UI/Screens/", unlike the eager load in
	/// Init, which uses the path as given.
	/// </summary>
	public static GameObject LoadInstanceIntoMemory(string ID, out bool AddToGroup)
	{
		AddToGroup = false;
		ScreenDefinition screenDefinition = ScreenLookup[ID];
		GameObject gameObject = Resources.Load("UI/Screens/" + screenDefinition.ResourcesPath) as GameObject;
		if (!gameObject || string.IsNullOrEmpty(screenDefinition.ResourcesPath))
		{
			Console.LogWarning("Failed to load path:" + screenDefinition.ResourcesPath + " for " + ID);
		}
		else
		{
			gameObject = UnityEngine.Object.Instantiate(gameObject);
			screenDefinition.ScreenObj = gameObject;
		}
		ScreenLookup[ID] = screenDefinition;
		return gameObject;
	}

	public static void RecycleFromMemory(string ID)
	{
		ScreenDefinition screenDefinition = ScreenLookup[ID];
		UnityEngine.Object.Destroy(screenDefinition.ScreenObj);
		// ScreenDefinition is a class, so this reassignment stores the same reference. After
		// Destroy, ScreenObj tests false, and GetScreenDef re-caches it.
		ScreenLookup[ID] = screenDefinition;
	}

	public static void InitStates()
	{
		List<string> list = new List<string>();
		foreach (ScreenDefinition definition in Props.Definitions)
		{
			// Collects each distinct state once, using the same filter as Init, so each state
			// object is hidden a single time.
			if (!(definition.ScreenName == string.Empty) && !(definition.ScreenName == "DefaultName") && definition.ResourcesPath != null && !list.Contains(definition.StateName))
			{
				list.Add(definition.StateName);
			}
		}
		foreach (string item in list)
		{
			GameObject stateObject = GetStateObject(item);
			if ((bool)stateObject)
			{
				stateObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The cache is refreshed when a stored object has been destroyed (Unity null). A state missing
	/// from Props.StateObjects throws KeyNotFoundException.
	/// </summary>
	public static GameObject GetStateObject(string State)
	{
		if (CachedStateObjectList.ContainsKey(State) && CachedStateObjectList[State] != null)
		{
			return CachedStateObjectList[State];
		}
		GameObject gameObject = GameObject.Find(Props.StateObjects[State]);
		if (!gameObject)
		{
			Console.LogWarning("Unable to find object for state : " + State + " and name " + Props.StateObjects[State]);
			return null;
		}
		if (CachedStateObjectList.ContainsKey(State))
		{
			CachedStateObjectList[State] = gameObject;
		}
		else
		{
			CachedStateObjectList.Add(State, gameObject);
		}
		return CachedStateObjectList[State];
	}

	public static ScreenDefinition GetScreenDef(string Name)
	{
		if (!ScreenLookup.ContainsKey(Name))
		{
			return null;
		}
		// A missing or destroyed prefab asks MemoryManager to load it before the definition is
		// returned.
		if (!ScreenLookup[Name].ScreenObj)
		{
			MemoryManager.Cache(3, Name);
		}
		return ScreenLookup[Name];
	}

	/// <summary>
	/// Never triggers a load, so ScreenObj may be null or destroyed.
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
		return UnityEngine.Object.Instantiate(screenDefinition.ScreenObj);
	}

	public static void LoadScreensFromFile()
	{
		Console.Log("Begin Load SC");
		TextAsset textAsset = Resources.Load("UI/DefinitionsPPD") as TextAsset;
		Console.Log("End Begin Load SC");
		Props = new ScreenCatalogProperties();
		// If the catalog asset is missing, Props stays empty, so later lookups find no screens.
		if (!textAsset)
		{
			return;
		}
		try
		{
			Props.Deserialize(MiniJSON.Json.Deserialize(textAsset.text) as Dictionary<string, object>);
		}
		catch (Exception ex)
		{
			Console.LogError("Unable to load Screens : " + ex.Message + ":" + ex.StackTrace);
		}
	}
}
