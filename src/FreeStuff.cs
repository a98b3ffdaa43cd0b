/*
 * Keeps a table of pending free rewards keyed by string id. It fills that table from the
 * downloaded manifest and a come-back reward, and hands the rewards out one per frame while the
 * level menu is on top. Init hooks partition load and save and creates a pump object that calls
 * Update and saves on quit. It then loads the saved state and merges the manifest once before
 * listening for manifest updates. State is kept in PlayerPrefs as MiniJSON text, with a copy per
 * partition prefixed by its id.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class FreeStuff
{
	public static int Count 
	{
		get 
		{
			return AllowedRewards.Count;
		}
	}
	/// <summary>
	/// Set when a reward is used. Update saves once on the next pump tick and clears it.
	/// </summary>
	static bool MarkForSave = false;
    static DateTime LastLoad;
    /// <summary>
    /// Days away before the come-back reward is offered. It is 14 until saved prefs or a downloaded
    /// manifest replace it.
    /// </summary>
    static int ComeBackTime = 14;
	
	static void CheckManifest(bool SuccessDownload)
	{
		// Only a successful download changes the threshold; the call from Init keeps the loaded
		// value.
		if(SuccessDownload)
		{
			ComeBackTime = InitialManifest.ComebackRewardTime;
		}
		
        // Example: a last load 20 days ago with a threshold of 14 adds reward "-3", store object 5
        // with the text "thanks for coming back!".
        if ((DateTime.Now - LastLoad).TotalDays >= ComeBackTime)
        {
            if (!AllowedRewards.Contains("-3"))
                AllowedRewards.Add("-3", new Hashtable() { { "r", "thanks for coming back!" },
                    { "t", 5 } });

        }
        
        // Every check restarts the clock, so the gap is measured between checks.
        LastLoad = DateTime.Now;
        foreach (KeyValuePair<string, object> kvp in InitialManifest.FreeStuff)
        {
            // Ids already in Awarded are never offered again from the manifest.
            if (!Awarded.Contains(kvp.Key))
                if (!AllowedRewards.Contains(kvp.Key))
                    AllowedRewards.Add(kvp.Key, kvp.Value);
        }

        Debug.Log("----------FREE STUFF COUNT " + AllowedRewards.Count + "--------------------");
        Debug.Log(MiniJSON.Json.Serialize(AllowedRewards));
	}
	
	public static void CheckForUsed(string Key)
	{		
        // Only non-negative ids are remembered in Awarded, so negative ones such as "-3" can be
        // offered again later. Int32.Parse throws on a non-numeric key.
        if (Int32.Parse(Key) >= 0)
			Awarded.Add(Key);
        AllowedRewards.Remove(Key);
        
		MarkForSave = true;
	}
    public static List<object> Awarded = new List<object>();
    static IDictionary AllowedRewards = new Hashtable(); //KEY AS STRING ID (will be "-1" for animation screen, etc.),
															//VALUE AS IDICTIONARY (either hashtable, from script, or dictionary from json server download
															
	public static void Add(string key, object value)
	{
		// Hashtable.Add throws if the key is already pending.
		AllowedRewards.Add(key, value);
		Debug.Log("----------FREE STUFF COUNT " + AllowedRewards.Count + "--------------------");
	}
    
    public static IEnumerator Init()
    {
        CloudAndPrefs.OnPartitionLoad += LoadPartition;
        CloudAndPrefs.OnPartitionSave += SavePartition;
        ScriptPumpObj Pump = ScriptPumpObj.Create("Free Stuff Saver");
        Pump.ONAppQuit = SavePersistantData;
        Pump.ONUpdate = Update;
        yield return 0;
        LoadPersistantData();
        yield return 0;
        CheckManifest(false);
        InitialManifest.OnManifestUpdated += CheckManifest;
    }

    static void Update()
    {
        if (MarkForSave)
        {
            MarkForSave = false;
            SavePersistantData();
        }
        // Pending rewards are handed out one at a time while the level menu is on top.
        if (Count > 0 && ScreenManager.TopScreenName == "LevelMenu")
            ShowNext();
    }

    /// <summary>
    /// Gives the first pending reward: "t" is the store object given free, shown on the
    /// "FreeStuff" screen with the text "r". It is marked used first, so it is given once.
    /// </summary>
    static void ShowNext()
    {
        // Only the first entry is handled before returning. That also keeps the removal in
        // CheckForUsed from disturbing the enumeration.
        foreach (DictionaryEntry reward in AllowedRewards)
        {
            CheckForUsed((string)reward.Key);
            IDictionary data = (IDictionary)reward.Value;
            // The screen is shown only when the store reports the unlock, but the reward is used
            // up either way.
            if (Store.UnlockForFree((int)data["t"]))
                ScreenManager.AddScreen("FreeStuff", new Hashtable { { "ID", data["t"] }, { "Text", data["r"] } });
            return;
        }
    }

    static void LoadPartition(string MID)
    {
        // Partition "-1" only resets Awarded; pending rewards and the timers are left as they are.
        if (MID == "-1")
        {
            Awarded = new List<object>();
            return;
        }
        // The partition's copies are moved into the shared keys so that LoadPersistantData can
        // read them.
        PlayerPrefs.SetString("FreeStuffPersistant", PlayerPrefs.GetString(MID + "_FreeStuffPersistant", "{}"));
        PlayerPrefs.SetString("FreeStuffPersistantData", PlayerPrefs.GetString(MID + "_FreeStuffPersistantData", "{}"));
        LoadPersistantData();
    }

    static void SavePartition(string MID)
    {
        // Shared keys are written first, then copied under the partition's prefix.
        SavePersistantData();
        PlayerPrefs.SetString(MID + "_FreeStuffPersistant", MiniJSON.Json.Serialize(FreeStuff.Awarded));
        PlayerPrefs.SetString(MID + "_FreeStuffPersistantData", MiniJSON.Json.Serialize(AllowedRewards));
    }

    static void LoadPersistantData()
    {
        FreeStuff.Awarded = MiniJSON.Json.Deserialize(PlayerPrefs.GetString("FreeStuffPersistant", "{}")) as List<object>;
        // A missing last-played time defaults to now, so a first run adds no come-back reward.
        LastLoad = DateTime.Parse(PlayerPrefs.GetString("FreeStuffLastPlayed", DateTime.Now.ToString()));
        AllowedRewards = MiniJSON.Json.Deserialize(PlayerPrefs.GetString("FreeStuffPersistantData", "{}")) as IDictionary;
        ComeBackTime = PlayerPrefs.GetInt("FreeStuffComeBack", 14);
        Console.Log("FreeStuff Data Load:" + MiniJSON.Json.Serialize(Awarded));
        // The default "{}" is a JSON object, not an array, so on a first load the cast gives null
        // and Awarded starts empty here.
        if (FreeStuff.Awarded == null)
            FreeStuff.Awarded = new List<object>();
    }

    static void SavePersistantData()
    {
        Console.Log("FreeStuff Data Save:" + MiniJSON.Json.Serialize(FreeStuff.Awarded));
        PlayerPrefs.SetString("FreeStuffPersistant", MiniJSON.Json.Serialize(FreeStuff.Awarded));
        PlayerPrefs.SetString("FreeStuffPersistantData", MiniJSON.Json.Serialize(AllowedRewards));
        PlayerPrefs.SetString("FreeStuffLastPlayed", LastLoad.ToString());
        PlayerPrefs.SetInt("FreeStuffComeBack", ComeBackTime);
    }
}
