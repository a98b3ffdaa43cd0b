/*
 * Keeps a tree of named counters for analytics, stored as JSON in PlayerPrefs under one shared
 * key, with copies for each partition swapped in and out through the cloud load and save events.
 * Init runs once as a coroutine: it loads the stored tree, then subscribes to partition events and
 * creates an update pump. The pump writes the tree back on the frame after any increment. Callers
 * name a counter by a dash-separated path, so "A-B-C" means key C inside nested tables A and B,
 * which are created when first used.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

////////////////////////////////

public class MB_Analytics
{
    public readonly static string   FIRSTUSEKEY = "FirstUse";

    static bool                     SuccessInit = false;
    static bool                     IsInit = false;
    static bool                     SessionOpen = false;

    public static LinkedList<string[]> Logs = new LinkedList<string[]>();

    /// <summary>
    /// Always returns false.
    /// </summary>
    public static bool AllowMetrixUsage { get { return false; } }

    public static IEnumerator Init ()
    {
        // Either flag ends a second run. IsInit is set before the first yield, so a second copy
        // started while this one is suspended also exits at once.
        if (SuccessInit || IsInit)
        {
           yield break;
        }

        IsInit = true;

        LoadPersistantData();
        yield return 0;

        yield return 0;

        // Subscribing after the two yields means partition events raised before then do not reach
        // this class.
        CloudAndPrefs.OnPartitionLoad += LoadPartition;
        CloudAndPrefs.OnPartitionSave += SavePartition;
        ScriptPumpObj.Create("Metrix Saver").ONUpdate = Update;
    }

    #region Saving And Loading

    /// <summary>
    /// Set by IncrementPersistantEvent and cleared by Update, so many increments in one frame lead
    /// to a single PlayerPrefs write.
    /// </summary>
    static bool MarkForSave = false;

    static System.Collections.IDictionary PersistantData = new System.Collections.Hashtable();
    static void LoadPersistantData()
    {
        string json = PlayerPrefs.GetString("APMetrixPeristantData", "{}");

        // The as-cast gives null when the JSON is not an object, and the check below then starts
        // an empty table.
        PersistantData = MiniJSON.Json.Deserialize(json) as System.Collections.IDictionary;
        Console.Log("APMetrix Data Load:" + json, Console.Person.ApMetrix);

        if (null == PersistantData)
        {
            PersistantData = new System.Collections.Hashtable();
        }

        if (!PersistantData.Contains("FirstPurchaseTimer"))
        {
            // Recorded once, as a local-format date string, only when the loaded tree lacks this
            // key.
            PersistantData.Add("FirstPurchaseTimer", DateTime.Now.ToString());
        }
    }

    static void SavePersistantData()
    {
        Console.Log("APMetrix Data Save:" + MiniJSON.Json.Serialize(PersistantData), Console.Person.ApMetrix);
        PlayerPrefs.SetString("APMetrixPeristantData", MiniJSON.Json.Serialize(PersistantData));
    }

    static void Update()
    {
        if (MarkForSave)
        {
            MarkForSave = false;
            SavePersistantData();
        }
    }

    static void LoadPartition(string MID)
    {
        // The "-1" partition clears the tree in memory only and leaves the stored PlayerPrefs copy
        // as it is.
        if (MID == "-1")
        {
            PersistantData = new Hashtable();
            return;   
        }

        // Copies the partition's saved JSON into the shared key first, so LoadPersistantData reads
        // that partition. A partition that was never saved yields "{}".
        PlayerPrefs.SetString("APMetrixPeristantData", PlayerPrefs.GetString(MID + "_APMetrixPeristantData", "{}"));
        LoadPersistantData();
    }

    static void SavePartition(string MID)
    {
        // Writes the same JSON to both the shared key and the partition-prefixed key.
        SavePersistantData();
        PlayerPrefs.SetString(MID + "_APMetrixPeristantData", MiniJSON.Json.Serialize(PersistantData));
    }

    #endregion
    #region Persistant Data

    //  Get Persistant Data
    //-------------------------------------------------------------------------------------------------------------------------------
    public static int LookAndGetPersistant(string Path)
    {
        // Walks the path the same way as IncrementPersistantEvent but only reads. Missing keys are
        // still added, middle ones as tables and the last as 0, so looking up a new path returns 0
        // and grows the tree without marking it for save.
        string[] PathString = Path.Split('-');
        System.Collections.IDictionary pointer = PersistantData;
        if (null == PersistantData)
        {
            Console.Log("Null persitant data?", Console.Person.ApMetrix);
            return 0;
        }

        for (int i = 0; i < PathString.Length; i++)
        {
            if (i != PathString.Length - 1)
            {
                if (!pointer.Contains(PathString[i]))
                {
                    pointer.Add(PathString[i], new System.Collections.Hashtable());
                }

                pointer = pointer[PathString[i]] as System.Collections.IDictionary;
            }
            else
            {
                if (!pointer.Contains(PathString[i]))
                {
                    pointer.Add(PathString[i], 0);
                }
                return (int)pointer[PathString[i]];
            }
        }

        // Split always yields at least one part, so the loop returns before this line.
        return -1;
    }

    //  Increment Persistant Data
    //-------------------------------------------------------------------------------------------------------------------------------
    public static int IncrementPersistantEvent(string Path)
    {
        // For "Level-3-Wins", tables Level and 3 are created if absent and Wins starts at 0. The
        // first call then makes Wins 1 and returns 1.
        string[] PathString = Path.Split('-');
        System.Collections.IDictionary pointer = PersistantData;
        string FinalKey = string.Empty;

        for (int i = 0; i < PathString.Length; i++ )
        {
            if (i != PathString.Length - 1)
            {
                if(!pointer.Contains(PathString[i]))
                {
                    pointer.Add(PathString[i], new System.Collections.Hashtable());
                }

                pointer = pointer[PathString[i]] as System.Collections.IDictionary;
            }
            else
            {
                if(!pointer.Contains(PathString[i]))
                {
                    pointer.Add(PathString[i], 0);
                }
                FinalKey = PathString[i];
            }
        }

        MarkForSave = true;

        pointer[FinalKey] = (int)(pointer[FinalKey]) + 1;
        
        return (int)pointer[FinalKey];
    }

    #endregion

    public static void ClearMetrixData()
    {
        if (PersistantData.Contains("FreePlayPlay"))
        {
            // Only resets a counter that already exists. MarkForSave is not set, so the reset
            // reaches PlayerPrefs only with a later save.
            PersistantData["FreePlayPlay"] = 0;
        }
    }

}

////////////////////////////////
