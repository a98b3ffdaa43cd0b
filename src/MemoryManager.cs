using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads assets on demand: each catalogue subscribes a load handler for its type id, and Cache
/// runs it at once, so the caller finds the asset loaded when Cache returns. What a handler asks
/// to group is parked, named by its id, under one inactive object out of the live scene (copies
/// made from it then carry the id as their name).
/// </summary>
public static class MemoryManager
{
    /// <summary>Loads the asset with this id; addToGroup asks for the returned object to be parked.</summary>
    public delegate GameObject LoadHandler(string id, out bool addToGroup);

    /// <summary>Type ids of the particle catalogue (audio is MemoryLoader.Type.Audio, screens 3).</summary>
    public static class PriorityMemType
    {
        // Distinct from the audio (0) and screen (3) type ids.
        public const int POISONING_PARTICLES = 1;
    }

    /// <summary>
    /// On: the catalogues register their entries and load each one when first asked. Their other
    /// path (everything loaded at start) is not used here.
    /// </summary>
    public static bool UseManager = true;

    static Dictionary<int, LoadHandler> Loaders = new Dictionary<int, LoadHandler>();
    static GameObject Group;

    /// <summary>
    /// recycle frees an entry again; nothing here runs short of memory, so it is never called.
    /// A second subscription for a type replaces the first.
    /// </summary>
    public static void SubscribeTypeHandler(int type, LoadHandler load, Action<string> recycle)
    {
        Loaders[type] = load;
    }

    /// <summary>Loads the entry now through its type's handler.</summary>
    public static void Cache(int type, string id)
    {
        bool addToGroup;
        GameObject loaded = Loaders[type](id, out addToGroup);
        if (loaded && addToGroup)
        {
            if (!Group)
            {
                Group = new GameObject("MemoryManager");
                Group.SetActive(false);
                UnityEngine.Object.DontDestroyOnLoad(Group);
            }
            loaded.name = id;
            loaded.transform.parent = Group.transform;
        }
    }
}
