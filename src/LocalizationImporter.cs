using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by key, read on first use from the JSON object (key to text) in the Resources
/// text "Localization/English"; a text may hold {keywords} for LabelDisplay.
/// </summary>
public static class LocalizationImporter
{
    /// <summary>Raised when the language changes; there is one language here, so it never is.</summary>
    public static Action OnLocalizationChange;

    static Dictionary<string, object> Table;

    /// <summary>The text for key, or "???" when there is none (callers test for that).</summary>
    public static string Get(string key)
    {
        if (Table == null)
        {
            TextAsset asset = Resources.Load("Localization/English") as TextAsset;
            Table = (asset ? MiniJSON.Json.Deserialize(asset.text) as Dictionary<string, object> : null) ?? new Dictionary<string, object>();
        }
        object text;
        return key != null && Table.TryGetValue(key, out text) ? (string)text : "???";
    }
}
