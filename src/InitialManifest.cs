/*
 * Downloads a JSON settings manifest and copies its values into static properties, which otherwise
 * keep the defaults in their backing fields. Init is an iterator meant to run as a coroutine: it
 * registers string keys against properties, creates a pump object, hooks its per-frame update and
 * starts the download on that pump. On success each registered key found in the JSON sets its
 * property, OnManifestUpdated(true) fires and the pump is destroyed. On failure
 * OnManifestUpdated(false) fires and a 300-second countdown in OnUpdate restarts the download.
 */
using MiniJSON;
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InitialManifest
{
    private const int InitalManifestVersion = 2;

    /// <summary>
    /// Seconds left before a retry; zero or below means no retry is pending. Only a failed download
    /// sets it, and OnUpdate counts it down.
    /// </summary>
    private static float RefreshTime = 0;
    /// <summary>
    /// Maps manifest JSON keys to the static properties they set; AddSerializers fills it and
    /// Deserialize reads it.
    /// </summary>
    private static Dictionary<string, PropertyInfo> ManifestProperties = new Dictionary<string, PropertyInfo>();

    /// <summary>
    /// Starts as an empty handler so it can be invoked without a null check; the argument is true
    /// after values were applied and false after a failed download.
    /// </summary>
    public static Action<bool> OnManifestUpdated = new Action<bool>((s) => { });

    public static bool RecievedManifest = Pump == null;

    public static bool AllowCloud
    {
        get { return _AllowCloud; }
        private set { _AllowCloud = value; }
    }

    public static string MainMenuPromoTexture { get; private set; }

    public static string MainMenuPromoLink { get; private set; }

    public static bool DownloadLevelsFromServer { get; private set; }

    public static float CloudSyncCD
    {
        get { return _CloudSyncCD; }
        private set { _CloudSyncCD = value; }
    }

    public static float FriendProgressionCD
    {
        get { return _FriendProgressionCD; }
        private set { _FriendProgressionCD = value; }
    }

    public static float InboxCD
    {
        get { return _InboxCD; }
        private set { _InboxCD = value; }
    }

    public static float ScoreSync
    {
        get { return _ScoreSync; }
        private set { _ScoreSync = value; }
    }

    public static bool AllowMetrix
    {
        // Always reports false inside the Unity editor, whatever the manifest set.
        get { if (Application.isEditor) return false; return _AllowMetrix; }
        private set { _AllowMetrix = value; }
    }

    public static int ComebackRewardTime
    {
        get { return _ComebackRewardTime; }
        private set { _ComebackRewardTime = value; }
    }

    public static Dictionary<string, object> FreeStuff
    {
        get { return _FreeStuff; }
        private set { _FreeStuff = value; }
    }

    private static bool _AllowCloud = true;
    /// <summary>
    /// These defaults stay in effect until a manifest containing the matching key is applied; for
    /// example 30.0f * 60 gives 1800.
    /// </summary>
    private static float _CloudSyncCD = 30.0f * 60;
    private static float _FriendProgressionCD = 60.0f * 60;
    private static float _InboxCD = 5.0f * 60;
    private static float _ScoreSync = 30.0f * 60;
    private static bool _AllowMetrix = true;
    private static int _ComebackRewardTime = 14;
    private static Dictionary<string, object> _FreeStuff = new Dictionary<string, object>();

    private static ScriptPumpObj Pump;

    private static void AddSerializers()
    {
        // The key strings are the names used in the manifest JSON, so key "4" sets CloudSyncCD. A
        // name GetProperty can't find yields null, which AddSerialization drops.
        Type t = typeof(InitialManifest);
        Console.Log("Get Type :" + t);
        AddSerialization("0", t.GetProperty("AllowCloud"));
        AddSerialization("1", t.GetProperty("MainMenuPromoTexture"));
        AddSerialization("2", t.GetProperty("MainMenuPromoLink"));
        AddSerialization("3", t.GetProperty("DownloadLevelsFromServer"));
        AddSerialization("4", t.GetProperty("CloudSyncCD"));
        AddSerialization("5", t.GetProperty("FriendProgressionCD"));
        AddSerialization("6", t.GetProperty("InboxCD"));
        AddSerialization("7", t.GetProperty("ScoreSync"));
        AddSerialization("8", t.GetProperty("AllowMetrix"));
        AddSerialization("9", t.GetProperty("FreeStuff"));
        AddSerialization("10", t.GetProperty("ComebackRewardTime"));
        
        Console.Log("Add Serialization Complete");
    }

    /// <summary>
    /// The serializers must be registered before any download, because Deserialize only applies
    /// keys found in ManifestProperties. OnUpdate is also hooked before the first attempt, so a
    /// failure can schedule its retry.
    /// </summary>
    public static IEnumerator Init()
    {
        Console.Log("Adding Serializers");
        AddSerializers();
        yield return 0;

        Console.Log("Creating Pump");
        Pump = ScriptPumpObj.Create("InitalManifestDownloader");
        yield return 0;

        Pump.ONUpdate += OnUpdate;
        yield return 0;

        Pump.StartCoroutine(BeginDownload());
        yield return 0;
    }

    private static System.Action nr;

    private static IEnumerator BeginDownload()
    {
        yield return 0;

        // The tick count is concatenated before Format runs, so each attempt requests a different
        // URL, and the version constant fills the {0} slot.
        string url = string.Format("https://assets.example/assets/IM{0}.txt?p=" + DateTime.Now.Ticks, InitalManifestVersion);
        Console.Log("Downloading Manifest from:" + url);
        WWW www = new WWW(url);
        yield return www;

        // Both null and empty error text count as success; any other text schedules a retry 300
        // seconds later.
        if(www.error != string.Empty && www.error != null)
        {
            RefreshTime = 5 * 60.0f;
            Console.Log("Bad Manifest " + www.error);
            OnManifestUpdated(false);
            yield break;
        }

        string txt = www.text;
        yield return 0;
        Console.Log("Manifest: " + txt);

        Deserialize(txt);

        OnManifestUpdated(true);
        // The pump is only destroyed on success; after a failure it stays alive to drive the retry
        // countdown in OnUpdate.
        UnityEngine.Object.Destroy(Pump);
    }

    private static void OnUpdate()
    {
        // Counts down by frame time only while a retry is pending; at 60 frames per second, 300
        // reaches zero after about 18000 frames and starts one new download, and a further failure
        // sets 300 again.
        if (RefreshTime > 0)
        {
            RefreshTime -= Time.deltaTime;
            if (RefreshTime <= 0)
            {
                Pump.StartCoroutine(BeginDownload());
            }
        }
    }

    private static void AddSerialization(string key, PropertyInfo property)
    {
        if (property == null)
            return;

        // A duplicate key is logged, and the property registered first is kept.
        if (ManifestProperties.ContainsKey(key))
        {
            Console.Log("Serialize Inital Manifest already contains Key " + key);
            return;
        }


        ManifestProperties.Add(key, property);
    }

    private static void Deserialize(string Text)
    {
        // Only registered keys are looked up: manifest keys with no registered property are
        // ignored, and a missing key leaves its property unchanged.
        IDictionary manifest = Json.Deserialize(Text) as IDictionary;

        foreach (KeyValuePair<string, PropertyInfo> entry in ManifestProperties)
        {
            if (manifest.Contains(entry.Key))
            {
                ApplyProperty(entry.Value, manifest[entry.Key]);
            }
        }
    }

    private static string TextSerialize()
    {
        IDictionary manifest = new Hashtable();

        foreach (KeyValuePair<string, PropertyInfo> entry in ManifestProperties)
        {
            // The target argument is ignored for static properties, so each property's current
            // value is read.
            manifest.Add(entry.Key, entry.Value.GetValue(entry.Value, null));
        }

        return Json.Serialize(manifest);
    }

    private static void ApplyProperty(PropertyInfo property, object value)
    {
        // The parsed value's runtime type must equal the property type exactly; on a mismatch the
        // error is logged and the property keeps its previous value.
        if (property.PropertyType != value.GetType())
        {
            Console.Log(property.PropertyType + ":" + value.GetType());
            Console.LogError("Type mismatch in Inital Manifest! Update Required?");
            return;
        }

        property.SetValue(property, value, null);
    }
}
