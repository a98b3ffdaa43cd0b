/*
 * Holds game preferences in two in-memory dictionaries, live game values and the last values
 * agreed with the server, and stores both as JSON strings in PlayerPrefs. Init maps enum names to
 * keys, registers each item's default and cloud flag, loads the stored JSON, then hooks a
 * per-frame pump that saves whenever MarkForSave is set. SyncCloudReceive merges a server
 * dictionary key by key through a three-way Combine (server, local, last-agreed baseline), clamps
 * numbers and writes the result into both caches and the server dictionary. Partition save and
 * load copy the two JSON strings to and from keys prefixed with an id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
public class CloudAndPrefs
{
	/// <summary>
	/// Update logs this text under a header whenever it is non-empty, then empties it.
	/// </summary>
	private static string DebugLine = string.Empty;

	/// <summary>
	/// Compared with the stored "CloudVersion" int on every load; a mismatch skips reading stored
	/// JSON, sets ResetThisLoad and writes this value back so the next load proceeds.
	/// </summary>
	private const int CloudVersion = 2;

	public static int EditorCurrentReset = 1;
	public static bool ResetThisLoad = false;

	/// <summary>
	/// Baseline of values last agreed with the server, used as the common ancestor in Combine;
	/// persisted under "CloudAndPrefs_CCV".
	/// </summary>
	private static IDictionary CachedCloudValues = new Hashtable();
	/// <summary>
	/// Live values read and written by Get and Set, keyed by enum name; persisted under
	/// "CloudAndPrefs_CGV" and locked during Set, save and sync.
	/// </summary>
	private static Dictionary<string, object> CachedGameValues = new Dictionary<string, object>();

	private static Dictionary<PrefName, string> PrefNameToKey = new Dictionary<PrefName, string>();
	private static Dictionary<string, PrefName> KeyToPrefName = new Dictionary<string, PrefName>();
	/// <summary>
	/// Set by ResetData and SyncCloudReceive; Update then saves on the next frame and SaveToLocal
	/// clears it, so several changes cost one write.
	/// </summary>
	public static bool MarkForSave = false;
	/// <summary>
	/// ResetData returns these to defaults, and while ResetDataFlag is true a sync pushes the local
	/// value of these keys to the server instead of merging.
	/// </summary>
	private static List<PrefName> ResetDataKeys = new List<PrefName> { PrefName.ScoreData, PrefName.CurrentChapter, PrefName.Tutorial, PrefName.ChallengeScores, PrefName.Energy };

	private static bool Break = false;

	/// <summary>
	/// The popup in Update formats six entries from this array, so it must hold at least six items
	/// whenever Break is true.
	/// </summary>
	private static object[] BreakData;

	/// <summary>
	/// Makes a second SyncCloudReceive call that arrives while one is running return without doing
	/// anything.
	/// </summary>
	private static bool SyncRunning = false;

	/// <summary>
	/// Builds the name maps before LoadPrefs, because AddPrefItem looks names up in PrefNameToKey. Values
	/// are loaded only after all pref items are registered, so loading can check types against
	/// their defaults.
	/// </summary>
	public static IEnumerator Init()
	{
		var prefNames = Enum.GetValues(typeof(PrefName));

		foreach (PrefName p in prefNames)
		{
			// Dictionary.Add throws on a repeated key, so Init must run only once.
			PrefNameToKey.Add(p, p.ToString());
			KeyToPrefName.Add(p.ToString(), p);
		}
		// Yields split the setup over several frames; LoadPrefs must finish before loading so
		// defaults exist for type checks.
		yield return 0;
		LoadPrefs();
		yield return 0;
        yield return Initalizer.SplashInstance.StartCoroutine(SplashLoadValues()); 

		// The pump is created last, so per-frame saving and the quit-time save start only after
		// values are loaded.
		Pump = ScriptPumpObj.Create("Cloud Saver");
		Pump.ONUpdate = Update;
		Pump.ONAppQuit = SaveToLocal;
		yield return 0;
	}

	private static ScriptPumpObj Pump;
	/// <summary>
	/// Runs once per frame through the pump created in Init.
	/// </summary>
	private static void Update()
	{
		if (DebugLine != string.Empty)
		{
			Console.Log("==========CLOUD DEBUG========\n" + DebugLine, Console.Person.Talvorix, null);
			DebugLine = string.Empty;
		}

		if (Break)
		{
			Break = false;
			DebugCloud("Change is Current Chapter from Cloud!");
			// Pauses play mode in the editor before the popup shows the chapter values collected
			// during sync.
			Debug.Break();
			ScreenManager.AddScreen("DefaultMessagePopup", new Hashtable { { "Message", string.Format("change is current chapter from cloud!\n{0} - {1} - {2}\n{3} - {4} - {5}", BreakData) }, { "Title", "Current Chapter Sync" } });
		}

		if (MarkForSave)
			SaveToLocal();
	}

	public static Action OnSync;
	public static Action<string> OnPartitionSave;
	public static Action<string> OnPartitionLoad;
	/// <summary>
	/// An id of "-1" saves nothing. Otherwise the caches are flushed first so the copy is current;
	/// for id "42" the strings land under "42_CloudAndPrefs_CGV" and "42_CloudAndPrefs_CCV".
	/// </summary>
	public static void SavePartition(string MID)
	{
		if(MID == "-1")
		{
			return;
		}

		DebugCloud("Save: " + MID + ":" + Json.Serialize(CloudAndPrefs.CachedGameValues));
		SaveToLocal();
		PlayerPrefs.SetString(MID + "_" + "CloudAndPrefs_CGV", PlayerPrefs.GetString("CloudAndPrefs_CGV", "{}"));
		PlayerPrefs.SetString(MID + "_" + "CloudAndPrefs_CCV", PlayerPrefs.GetString("CloudAndPrefs_CCV", "{}"));

		if (OnPartitionSave != null)
			OnPartitionSave(MID);
	}

	/// <summary>
	/// Swaps the active data for the partition's stored strings and reloads the caches from them.
	/// </summary>
	public static void LoadPartition(string MID)
	{
		if (MID == "-1")
		{
			// Id "-1" resets: saving the empty game values writes "{}", so LoadCGV sees an empty
			// object and fills every registered key with its default.
			CachedGameValues.Clear();
			CachedCloudValues = CreateDefault();
			SaveToLocal();
			LoadValues();
			DebugCloud("Load: " + MID + ":" + Json.Serialize(CloudAndPrefs.CachedGameValues));
			if (OnSync != null)
				OnSync();
			if (OnPartitionLoad != null)
				OnPartitionLoad(MID);
			return;
		}

		DebugCloud("Load: " + MID + ":" + Json.Serialize(CloudAndPrefs.CachedGameValues));
		// A partition never saved yields "{}", which loads as all defaults.
		PlayerPrefs.SetString("CloudAndPrefs_CGV", PlayerPrefs.GetString(MID + "_" + "CloudAndPrefs_CGV", "{}"));
		// A partition without a stored baseline gets the cloud-saved defaults, so its first sync
		// measures local changes against defaults.
		if (!PlayerPrefs.HasKey(MID + "_" + "CloudAndPrefs_CCV"))
			PlayerPrefs.SetString(MID + "_" + "CloudAndPrefs_CCV", Json.Serialize(CreateDefault()));
		PlayerPrefs.SetString("CloudAndPrefs_CCV", PlayerPrefs.GetString(MID + "_" + "CloudAndPrefs_CCV"));

		// Here listeners run before LoadValues, so the caches still hold the previous partition;
		// in the "-1" branch they run after the reload.
		if (OnPartitionLoad != null)
			OnPartitionLoad(MID);
		LoadValues();
		DebugCloud("After Load: " + MID + ":" + Json.Serialize(CloudAndPrefs.CachedGameValues));
		if (OnSync != null)
			OnSync();
	}

	/// <summary>
	/// Three-way merge: Cloud is the server value, Local the device value and CC the last-agreed
	/// baseline. Returns true when a merged value was produced; callers read the result from Cloud.
	/// Other types, strings included, log an error and return false, so the server value is left
	/// alone.
	/// </summary>
	private static bool Combine(ref object Cloud, ref object Local, ref object CC)
	{
		if(Cloud.GetType() != Local.GetType())
		{
			// Differing types cannot be merged, so the local value replaces both the server value
			// and the baseline.
			CC = Cloud = Local;
			return true;
		}

		if (Cloud is IDictionary)
		{
			return Combine_IDict(ref Cloud, ref Local, ref CC);
		}
		else if (Cloud is IList)
		{
			return Combine_List(ref Cloud, ref Local, ref CC);
		}
		else if (Cloud is int)
		{
			return Combine_int(ref Cloud, ref Local, ref CC);
		}
		else if (Cloud is float)
		{
			return Combine_float(ref Cloud, ref Local, ref CC);
		}
		else if (Cloud is bool)
		{
			return Combine_bool(ref Cloud, ref Local, ref CC);
		}
		else
		{
			Console.LogError("Unknown Combine Type: " + Cloud.GetType());
			return false;
		}
	}

	/// <summary>
	/// Only a changed local value beats the server. Baseline false, local true, server false gives
	/// true everywhere; baseline false, local false, server true also gives true, taken from the
	/// server.
	/// </summary>
	private static bool Combine_bool(ref object c, ref object l, ref object cc)
	{
		bool Cloud = (bool)c;
		bool Local = (bool)l;
		bool Server = (bool)cc;

		if (Local == Server)
		{
			if (Local != Cloud)
			{
				l = cc = c;
				return true;
			}
		}
		else if (Local != Server)
		{
			c = cc = l;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Dictionaries are changed in place, so the ones the caller passed in, including the live
	/// cache entry, end up holding the merged values.
	/// </summary>
	private static bool Combine_IDict(ref object c, ref object l, ref object cc)
	{
		IDictionary Cloud = (IDictionary)c;
		IDictionary Local = (IDictionary)l;
		IDictionary Server = (IDictionary)cc;

		// When the three entry counts differ, no key-by-key merge is tried and the local
		// dictionary replaces server and baseline.
		if (Cloud.Count != Local.Count || Cloud.Count != Server.Count)
		{
			cc = c = l;
			return true;
		}

		bool Changed = false;
		ArrayList keys = new ArrayList(Local.Keys);

		//all keys in new
		for (int i = 0; i < keys.Count; i++) //handle new added values to existing objects
		{
			object key = keys[i];
			object localValue = Local[key];
			if (Cloud.Contains(key)) //existing keys
			{
				// Seeding the baseline with the local value makes the local change zero, so for
				// numbers the server value wins: server 5, local 3, missing baseline becomes 3,
				// result 5.
				if (!Server.Contains(key))
					Server.Add(key, localValue);
				object cloudValue = Cloud[key];
				object mergedLocal = localValue;
				object baselineValue = Server[key];

				// Recurses into each shared key; the merged value comes back in cloudValue and is
				// stored in the server dictionary.
				if (Combine(ref cloudValue, ref mergedLocal, ref baselineValue))
				{
					Changed = true;
					Cloud[key] = cloudValue;
				}
			}
			else //new keys
			{
				if (Server.Contains(key))
				{
					Server[key] = localValue;
				}
				// A key only the device has is copied to the server dictionary.
				Cloud.Add(key, localValue);
				Changed = true;
			}
		}
		DebugCloud(Local.GetType().ToString());
		if (!Changed)
		{
			// With no change the three dictionaries are left as they were, including any baseline
			// seeding done above.
			return false;
		}

		//old keys
		keys = new ArrayList(Cloud.Keys);
		for (int i = 0; i < keys.Count; i++)
		{
			// Copies every server entry into local and baseline so all three dictionaries hold
			// equal values.
			Server[keys[i]] = Local[keys[i]] = Cloud[keys[i]];
		}
		DebugCloud(Local.GetType().ToString());
		c = Cloud;
		l = Local;
		cc = Server;

		return true;
	}

	/// <summary>
	/// Always returns true, and the result in all three refs is the local list after baseline items
	/// missing from it are appended. Baseline [a,b], local [b,c], server [a,d]: local becomes
	/// [b,c,a], the baseline list object gains d in place, and [b,c,a] is returned.
	/// </summary>
	private static bool Combine_List(ref object c, ref object l, ref object cc)
	{
		IList Cloud = (IList)c;
		IList Local = (IList)l;
		IList Server = (IList)cc;

		List<object> items = new List<object>();
		for (int i = 0; i < Server.Count; i++)
		{
			if (!Local.Contains(Server[i]))
			{
				Local.Add(Server[i]);
			}
		}

		for (int i = 0; i < Local.Count; i++)
		{
			if(!Server.Contains(Local[i]))
			{
				items.Add(Local[i]);
			}
		}

		for(int i = 0; i < items.Count; i++)
		{
			Server.Remove(items[i]);
		}

		for (int i = 0; i < Cloud.Count; i++)
		{
			if (items.Contains(Cloud[i]))
				continue;
			if (Server.Contains(Cloud[i]))
				continue;

			Server.Add(Cloud[i]);
		}

		c = Cloud;
		l = Local;
		cc = Server;

		cc = c = l;
		return true;
	}

	/// <summary>
	/// Two-way copy of c into l; == on object compares references, not string contents.
	/// </summary>
	private static bool Combine_string(ref object c, ref object l)
	{
		if (c == l)
		{
			return false;
		}

		l = c;
		return true;
	}

	/// <summary>
	/// Applies the device's change since the baseline to the server value. Baseline 10, local 7,
	/// server 12 gives 12 + (7 - 10) = 9, stored in all three.
	/// </summary>
	private static bool Combine_int(ref object c, ref object l, ref object cc)
	{
		int Cloud = (int)c;
		int Local = (int)l;
		int Server = (int)cc;

		if (Cloud == Local && Local == Server)
			return false;

		Cloud += Local - Server;
		c = l = cc = Cloud;
		return true;
	}

	/// <summary>
	/// Same delta rule as integers; the unchanged check uses exact float equality.
	/// </summary>
	private static bool Combine_float(ref object c, ref object l, ref object cc)
	{
		float Cloud = (float)c;
		float Local = (float)l;
		float Server = (float)cc;
		if (Cloud == Local && Local == Server)
			return false;

		Cloud += Local - Server;

		c = l = cc = Cloud;
		return true;
	}

	/// <summary>
	/// Each listed key gets a fresh default in both caches, so the baseline matches and the flags
	/// make the next sync push these defaults to the server.
	/// </summary>
	public static void ResetData()
	{
		for(int i = 0; i < ResetDataKeys.Count; i++)
		{
			CachedCloudValues[PrefNameToKey[ResetDataKeys[i]]] = GetDefaultValue(ResetDataKeys[i].ToString());
			Set(ResetDataKeys[i], GetDefaultValue(ResetDataKeys[i].ToString()));
			DebugCloud("Reset:" + ResetDataKeys[i] + ":" + Get<object>(ResetDataKeys[i]));
		}
		Set(PrefName.ResetDataFlag, true);
		Set(PrefName.ResetScores, true);
		// Set already stored a default here; Clear then empties the list that Get returns, which
		// can be a converted copy.
		Get<List<string>>(PrefName.Tutorial).Clear();
		MarkForSave = true;
	}

    /// <summary>
    /// Same steps as LoadValues, with a frame yielded between them for the splash screen; a version
    /// mismatch reads nothing, and Get then fills defaults lazily.
    /// </summary>
    private static IEnumerator SplashLoadValues()
    {
        if (PlayerPrefs.GetInt("CloudVersion", CloudVersion) != CloudVersion)
        {
            ResetThisLoad = true;
			PlayerPrefs.SetInt("CloudVersion", CloudVersion);
            yield break;
        }
        LoadCGV();
        yield return 0;
        LoadCCV();
        yield return 0;
    }

    private static void LoadValues()
	{
        if (PlayerPrefs.GetInt("CloudVersion", CloudVersion) != CloudVersion)
        {
            ResetThisLoad = true;
            PlayerPrefs.SetInt("CloudVersion", CloudVersion);
            return;
        }

        LoadCGV();
        LoadCCV();
	}

	// Load Game Values
	private static void LoadCGV()
	{
		// An empty string leaves the cache untouched; any stored JSON replaces it entirely.
		string CGV = PlayerPrefs.GetString("CloudAndPrefs_CGV", string.Empty);
		DebugCloud(CGV);
		if (CGV != string.Empty)
		{
			// The stored string must be a JSON object; the cast fails otherwise.
			Dictionary<string, object> storedValues = (Dictionary<string, object>)Json.Deserialize(CGV);
			CachedGameValues.Clear();
			foreach (KeyValuePair<string, object> V in storedValues)
			{
				object value = V.Value;

				// Negative numbers load as 0, so a stored Coins of -4 becomes 0.
				if (value is int)
				{
					if ((int)value < 0)
						value = 0;
				}

				if (value is float)
				{
					if ((float)value < 0)
						value = 0;
				}

				if (PrefProp.ContainsKey(V.Key))
				{
					// A registered key whose stored type differs from its default is reset to the
					// default, except lists, which are kept and their items converted to the
					// default's element type.
					if (value.GetType() != PrefProp[V.Key]["Default"].GetType())
					{
						if ((PrefProp[V.Key]["Default"] is IList) && (value is IList))
						{
							CachedGameValues.Add(V.Key, value);
							ConvertList(PrefProp[V.Key]["Default"] as IList, V.Key);
							continue;
						}

						CachedGameValues.Add(V.Key, GetDefaultValue(V.Key));
						continue;
					}
				}
				CachedGameValues.Add(V.Key, value);
			}
			// Registered keys absent from storage get defaults, so after a load every registered
			// key is present.
			foreach (KeyValuePair<string, IDictionary> V in PrefProp)
			{
				if (!CachedGameValues.ContainsKey(V.Key))
					CachedGameValues.Add(V.Key, GetDefaultValue(V.Key));
			}
		}
	}

	/// <summary>
	/// The baseline is replaced wholesale without type checks; with nothing stored it starts as the
	/// cloud-saved defaults.
	/// </summary>
	private static void LoadCCV()
	{
		string CCV = PlayerPrefs.GetString("CloudAndPrefs_CCV", string.Empty);
		DebugCloud(CCV);
		if (CCV != string.Empty)
		{
			CachedCloudValues = (Dictionary<string, object>)Json.Deserialize(CCV);
		}
		else
		{
			CachedCloudValues = CreateDefault();
		}
	}

	public static void SaveToLocal()
	{
		DebugCloud("Saving Prefs to Local");
		Dictionary<string, object> gameValues = new Dictionary<string, object>();
		// Copies the entries under the lock so serialization works on a snapshot, not on a
		// dictionary being changed.
		lock (CachedGameValues)
		{
			foreach (KeyValuePair<string, object> V in CachedGameValues)
			{
				gameValues.Add(V.Key, V.Value);
			}
		}

		DebugCloud("CloudAndPrefs_CGV:\n" + Json.Serialize(gameValues));
		PlayerPrefs.SetString("CloudAndPrefs_CGV", Json.Serialize(gameValues));
		DebugCloud("CloudAndPrefs_CCV:\n" + Json.Serialize(CachedCloudValues));
		PlayerPrefs.SetString("CloudAndPrefs_CCV", Json.Serialize(CachedCloudValues));
		MarkForSave = false;
	}

	/// <summary>
	/// The caller's DServer is updated in place, so afterwards it holds the merged values for every
	/// cloud-saved key.
	/// </summary>
	public static void SyncCloudReceive(IDictionary DServer)
	{
		if (SyncRunning)
			return;
		SyncRunning = true;
		List<string> Updated = new List<string>();
		// If the device is further along than the server, the server's chapter is raised to the
		// local one before merging.
		if (DServer.Contains("CurrentChapter") && CachedCloudValues.Contains("CurrentChapter") && CachedGameValues.ContainsKey("CurrentChapter"))
		{
			int CloudChapter = (int)DServer["CurrentChapter"];
			int LocalChapter = (int)CachedGameValues["CurrentChapter"];
			if(LocalChapter > CloudChapter)
			{
				Updated.Add("CurrentChapter");
				DServer["CurrentChapter"] = (int)CachedGameValues["CurrentChapter"];
			}

		}

		DebugCloud("From decompress Server:" + Json.Serialize(DServer));

		// Read once before the loop and cleared after it, so a reset forces values for one sync
		// only.
		bool Reset = Get<bool>(PrefName.ResetDataFlag);

		lock (CachedGameValues)
		{
			try
			{
				// Visits registered keys in registration order; only items registered with a
				// compression character are merged.
				for (int i = 0; i < AllKeys.Count; i++)
				{
					string Key = AllKeys[i];

					DebugCloud("Begin:" + Key);

					if (CloudAndPrefs.PrefProp.ContainsKey(Key))
					{
						if (!CachedGameValues.ContainsKey(Key))
							CachedGameValues.Add(Key, GetDefaultValue(Key));

						if ((bool)PrefProp[Key]["SavedInCloud"])
						{
							object Local = CachedGameValues[Key];

							if (DServer.Contains(Key))
							{
								// A baseline missing this key gets the local value, making the
								// local change zero so the server value wins for numbers.
								if (!CachedCloudValues.Contains(Key))
								{
									CachedCloudValues.Add(Key, Local);
								}

								if(DServer[Key] == null)
								{
									DServer[Key] = GetDefaultValue(Key);
								}

								object serverValue = DServer[Key];
								object localValue = Local;
								object baselineValue = CachedCloudValues[Key];



								DebugCloud("Checking Changes for " + Key + ":" + serverValue + ":" + localValue + ":" + baselineValue);

								// While a reset is pending, listed keys skip merging and the local
								// value overwrites server and baseline.
								if (Reset)
								{	
									if (KeyToPrefName.ContainsKey(Key) && ResetDataKeys.Contains(KeyToPrefName[Key]))
									{
										DServer[Key] = Local;
										Updated.Add(Key);
										CachedGameValues[Key] = DServer[Key];
										CachedCloudValues[Key] = DServer[Key];
										DebugCloud("Force Reset found! New value: " + Local);
										continue;
									}
								}

								if(Combine(ref serverValue, ref localValue, ref baselineValue))
								{
									DebugCloud("Change found! New value: " + serverValue + ":" + serverValue.GetType());

									// Merged numbers are kept within 0 to 99; server 95, local 20,
									// baseline 10 gives 105, stored as 99. Values nested in
									// dictionaries are not clamped.
									if(serverValue is int && (int)serverValue < 0)
									{
										serverValue = 0;
									}
									else if(serverValue is int && (int)serverValue > 99)
									{
										serverValue = 99;
									}
									else if (serverValue is float && (float)serverValue < 0)
									{
										serverValue = 0f;
									}
									else if (serverValue is float && (float)serverValue > 99)
									{
										serverValue = 99f;
									}

									Updated.Add(Key);
									DServer[Key] = serverValue;
									DebugCloud("GAME:"  + serverValue + ":" + DServer[Key]);
									CachedGameValues[Key] = DServer[Key];

									DebugCloud("Cloud:" + serverValue + ":" + DServer[Key]);
									CachedCloudValues[Key] = DServer[Key];

									DebugCloud("After:" + serverValue + ":" + DServer[Key]);

									DebugCloud("Saved:" + DServer[Key] + ":" + CachedCloudValues[Key]);

									if (Break)
									{
										if(Key == PrefName.CurrentChapter.ToString())
										{
											BreakData[3] = DServer[Key];
											BreakData[4] = serverValue;
											BreakData[5] = CachedCloudValues[Key];
										}
									}
								}
							}
							else
							{
								// A key the server lacks is uploaded from the local value, and the
								// baseline is set to match.
								if (CachedCloudValues.Contains(Key))
								{
									CachedCloudValues[Key] = Local;
								}

								DServer.Add(Key, Local);
								Updated.Add(Key);
								CachedGameValues[Key] = DServer[Key];
								CachedCloudValues[Key] = DServer[Key];
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				// An exception ends the loop: keys already merged keep their new values and later
				// keys stay unmerged, while the steps below still run.
				DebugCloud("Unable to successfully sync, sending already synced values\n" + e.Message + "\n" + e.StackTrace);
			}

			Set(PrefName.ResetDataFlag, false);
			// When friend gates are off, stored gate ids are dropped.
			if(Get<bool>(PrefName.AllowFriendGates) == false)
			{
				IList friendGateMids = Get<List<string>>(PrefName.FriendGateMids);
				if(friendGateMids.Count > 0)
				{
					Get<List<string>>(PrefName.FriendGateMids).Clear();
					if (!Updated.Contains(PrefNameToKey[PrefName.FriendGateMids]))
					{
						Updated.Add(PrefNameToKey[PrefName.FriendGateMids]);
					}
				}
			}
			DoubleCheckChapter();
		}
		// The merged values are saved on the next frame; OnSync runs after the guard is cleared,
		// so a handler may start another sync.
		MarkForSave = true;
		DebugCloud("Finished Sync");
		SyncRunning = false;
		if (OnSync != null)
			OnSync();
	}

	public static void DoubleCheckChapter()
	{
		// Sixteen levels per chapter. Level 20 gives chapter 2 and corrects CurrentChapter if it
		// differs; level 17 is the first level of chapter 2, so Zeroed is true and no correction
		// is made.
		int chapter = (Defines.CurrentLevel - 1) / 16 + 1;
		bool Zeroed = ((Defines.CurrentLevel - 1) % 16 == 0);
		Console.Log("Double Checking Chapter " +  Defines.CurrentChapter + ":" + Defines.CurrentLevel + ":" + chapter + ":" + Zeroed);

		if (!Zeroed && Defines.CurrentChapter != chapter)
		{
			DebugCloud("Current Chapter Issue! " + Defines.CurrentChapter + ":" + chapter + ":" + Defines.CurrentLevel);
			Defines.CurrentChapter = chapter;
		}
	}

	public static void DebugCloud(string message)
	{
		Console.Log(message);
	}

	/// <summary>
	/// The default must be a generic list, since its first type argument gives the target element
	/// type. A default List&lt;string&gt; turns stored [1,2] into ["1","2"]; an item that cannot
	/// convert throws.
	/// </summary>
	private static void ConvertList(IList Default, string pname)
	{
		Type elementType = Default.GetType().GetGenericArguments()[0];
		Type listType = typeof(List<>).MakeGenericType(new System.Type[] { elementType });
		IList converted = (IList)Activator.CreateInstance(listType);

		IList stored = (CachedGameValues)[pname] as IList;
		foreach (object item in stored)
		{
			converted.Add(Convert.ChangeType(item, elementType));
		}
		CachedGameValues[pname] = converted;
	}
	
	public static void Set(PrefName pname, object obj, bool Force = false)
	{
		Set(pname.ToString(), obj, Force);
	}

	/// <summary>
	/// Force also writes the baseline, so the next merge sees no local change: after Set(Coins, 50,
	/// true) a server value of 40 stays 40.
	/// </summary>
	public static void Set(string pname, object obj, bool Force = false)
	{
		if (pname != PrefName.TimeSinceLastEnergy.ToString())
			DebugCloud("Setting : " + pname + " from " + Get<object>(pname) + " to " + obj);
		lock (CachedGameValues)
		{
			if (!CachedGameValues.ContainsKey(pname))
			{
				CachedGameValues.Add(pname, obj);
			}
			else
			{
				CachedGameValues[pname] = obj;
			}
		}
		if (Force)
		{
			lock (CachedCloudValues)
			{
				if (!CachedCloudValues.Contains(pname))
				{
					CachedCloudValues.Add(pname, obj);
				}
				else
				{
					CachedCloudValues[pname] = obj;
				}
			}
		}
	}

	public static T Get<T>(PrefName pname)
	{
		return Get<T>(PrefNameToKey[pname]);
	}

	public static object Get(PrefName pname)
	{
		return CachedGameValues[PrefNameToKey[pname]];
	}

	/// <summary>
	/// A missing key is added with the given Default or, for registered keys, the registered
	/// default. A stored value of another type is converted and written back: float 2.6f read as
	/// int becomes 3.
	/// </summary>
	public static T Get<T>(string pname, object Default = null)
	{
		if(!CachedGameValues.ContainsKey(pname))
		{
			DebugCloud("Cached game values does not have " + pname + "!" + Default);
			if(PrefProp.ContainsKey(pname) && Default == null)
			{
				Default = GetDefaultValue(pname);
			}
			CachedGameValues.Add(pname, Default);
		}

		if (!(CachedGameValues[pname] is T))
		{
			if (PrefProp.ContainsKey(pname) && Default == null)
			{
				Default = GetDefaultValue(pname);
			}

			if (!(Default is IList))
			{
				DebugCloud("Type mismatch! Saving as default for : " + pname);
				CachedGameValues[pname] = Convert.ChangeType(CachedGameValues[pname], typeof(T));
			}
			else
			{
				// This list branch needs a registered key, because the target element type comes
				// from its registered default.
				ConvertList(PrefProp[pname]["Default"] as IList, pname);
			}
		}

		return (T)CachedGameValues[pname];
	}

	/// <summary>
	/// Only live values are cleared; the baseline and registrations remain.
	/// </summary>
	public static void Clear()
	{
		CachedGameValues.Clear();
	}

	/// <summary>
	/// The entry is not added to AllKeys or the lookups, so SyncCloudReceive does not visit it,
	/// though CreateDefault includes it; a repeated name throws.
	/// </summary>
	public static void MarkNameForCloudSaveSave(string name, object DefaultVal)
	{
		PrefProp.Add(name, new Hashtable() { { "SavedInCloud", true }, { "Default", DefaultVal }, { "Compression", string.Empty } });
	}

	private static void AddPrefItem(PrefName name, char compressed, object def)
	{
		AddPrefItem(name, true, compressed, def);
	}
	private static void AddPrefItem(PrefName name, object defaultVal)
	{
		AddPrefItem(name, false, ' ', defaultVal);
	}
	/// <summary>
	/// A repeated enum value is ignored, and PrefNameToKey must already be filled by Init. Passing
	/// a compression character marks the item cloud-saved; a reused character throws in
	/// DecompressionLookup.Add.
	/// </summary>
	private static void AddPrefItem(PrefName name, bool saved, char compressed, object defaultVal)
	{
		if (PrefProp.ContainsKey(PrefNameToKey[name]))
			return;

		AllKeys.Add(name.ToString());
		PrefProp.Add(name.ToString(), new Hashtable { { "SavedInCloud", saved }, { "Compression", compressed }, { "Default", defaultVal } });

		if(!saved)
		{
			return;
		}
		CompressionLookup.Add(name.ToString(), name);
		DecompressionLookup.Add(compressed, name);
	}

	
	private static Dictionary<char, PrefName> DecompressionLookup = new Dictionary<char, PrefName>();
	private static Dictionary<string, PrefName> CompressionLookup = new Dictionary<string, PrefName>();

	/// <summary>
	/// Each entry holds "SavedInCloud", "Compression" and "Default".
	/// </summary>
	private static Dictionary<string, IDictionary> PrefProp = new Dictionary<string, IDictionary>();
	private static List<string> AllKeys = new List<string>();


	private static void LoadPrefs()
	{
		AddPrefItem(PrefName.Bomb, '7', 0);
		AddPrefItem(PrefName.Coins, '3', 0);
		AddPrefItem(PrefName.Energy, 5);
		// The default is the time of registration as text, and every later default for this key
		// returns that same text.
		AddPrefItem(PrefName.TimeSinceLastEnergy, DateTime.Now.ToString());
		AddPrefItem(PrefName.LastChance, '5', 0);
		AddPrefItem(PrefName.MadScientist, '6', 0);
		AddPrefItem(PrefName.SpecialPhases, '9', 0);
		AddPrefItem(PrefName.GizmoInky, 'a', 0);
		AddPrefItem(PrefName.GizmoPressure, 'b', 0);
		AddPrefItem(PrefName.GizmoScoreMult, 'c', 0);
		AddPrefItem(PrefName.GizmoVacuum, 'd', 0);
		AddPrefItem(PrefName.Moves5, 'e', 0);
		AddPrefItem(PrefName.FailLevelCount, 0);
		// The score default starts with one entry, "-1" mapped to 0.
		AddPrefItem(PrefName.ScoreData, new Dictionary<string, object> { { "-1", 0 } });
		AddPrefItem(PrefName.Phase3Boost, 'j', 0);
		AddPrefItem(PrefName.TimeFreeze, 'k', 0);
		AddPrefItem(PrefName.BlobZapper, 'l', 0);
		AddPrefItem(PrefName.BombGenerator, 'm', 0);
		AddPrefItem(PrefName.SpecialGenerator, 'n', 0);
		AddPrefItem(PrefName.ColorSwap, 'o', 0);
		AddPrefItem(PrefName.StaticDischarge, 'p', 0);
		AddPrefItem(PrefName.ShockAWatt, 'q', 0);
		AddPrefItem(PrefName.CurrentChapter, 'r', 1);
		AddPrefItem(PrefName.Buttons, 's', 0);
		AddPrefItem(PrefName.CloudVersion, 't', 0);
		AddPrefItem(PrefName.InvincableLevels, new List<string>());
		AddPrefItem(PrefName.LevelsReset, false);
		AddPrefItem(PrefName.ResetDataFlag, false);
		AddPrefItem(PrefName.ResetScores, false);
		AddPrefItem(PrefName.ChallengeScores, 'u', new Dictionary<string, object>());
		AddPrefItem(PrefName.PlayedDailyChallenge, -1);
		AddPrefItem(PrefName.AllowFriendGates, 'v', false);
		AddPrefItem(PrefName.FriendGateMids, new List<string>());
		AddPrefItem(PrefName.FriendGiftCoolDown, new Dictionary<string, object>());
		AddPrefItem(PrefName.Fb_LastLogin, true);
		AddPrefItem(PrefName.AdditiveScores, false);
		AddPrefItem(PrefName.RainbowGenerator, 'w', 0);
		AddPrefItem(PrefName.MarshmallowNegator, 'x', 0);
		AddPrefItem(PrefName.Tutorial, 'y', new List<string>());
		AddPrefItem(PrefName.DefaultAvatar, -1);
		AddPrefItem(PrefName.PowerUpOnLevel, 0);
	
	}



	private static object GetDefaultValue(string key)
	{
		if(key == PrefName.Energy.ToString())
			DebugCloud("Gegt Default Called " + Environment.StackTrace);
		// Serializing and parsing the default gives a fresh copy, so callers can change the result
		// without altering the registered default.
		return Json.Deserialize(Json.Serialize(CloudAndPrefs.PrefProp[key]["Default"]));
	}

	/// <summary>
	/// Builds a new baseline from fresh defaults of cloud-saved items only.
	/// </summary>
	private static IDictionary CreateDefault()
	{
		IDictionary defaults = new Hashtable();

		foreach (var V in CloudAndPrefs.PrefProp)
		{
			if ((bool)CloudAndPrefs.PrefProp[V.Key]["SavedInCloud"])
			{
				defaults.Add(V.Key, GetDefaultValue(V.Key));
			}
		}
		return defaults;
	}
}
