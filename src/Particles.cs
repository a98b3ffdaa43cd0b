/*
 * Loads particle prefabs listed in a JSON definitions file into a lookup keyed by event name, then
 * spawns copies on request. Prefabs are either loaded up front or left to a memory manager, which
 * loads and frees them through two callbacks. Every particle system in a spawned copy gets the
 * chosen sorting layer and runs any handlers whose key matches an underscore-separated piece of
 * its name. ParticleRez sets emission for low or high resolution, and Zapper stretches a beam from
 * an origin toward a destination over a set time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Gridv2;

public class ParticleCatalog
{
	/// <summary>
	/// Handlers grouped by key. AddAction keeps one entry for each key and extends it, and
	/// RemoveAction shrinks it.
	/// </summary>
	public static LinkedList<ParticleAction>								Actions = new LinkedList<ParticleAction>();

	public static Dictionary<string, ParticleDefinition>							ParticleLookup = new Dictionary<string, ParticleDefinition>();

    private static int SortingLayerID = 0;

	/// <summary>
	/// Indexed by SortingLayerID to choose each spawned renderer's sorting layer; RevSortingIds
	/// maps the same names back to their numbers.
	/// </summary>
	public static Dictionary<int, string> SortingIds = new Dictionary<int, string> 
	{ 
		{0, "LevelSelectBackground"},
		{1, "Default"}, 
		{2, "Watts"}, 
        { 3, "GameParticles" }
	};
	public static Dictionary<string, int> RevSortingIds = new Dictionary<string, int> 
 	{
        { "LevelSelectBackground", 0 },
		{ "Default", 1 }, 
		{ "Watts", 2 }, 
		{ "GameParticles", 3 },
	};
	
	public static IEnumerator Init()
	{
		// Fixed at 2 here, so spawned particles use the "Watts" sorting layer.
		SortingLayerID = 2;

        List<ParticleDefinition> loaded = LoadParticlesFromFile(); yield return 0;

        if (MemoryManager.UseManager)
        {
            MemoryManager.SubscribeTypeHandler(MemoryManager.PriorityMemType.POISONING_PARTICLES, LoadInstanceIntoMemory, RecycleFromMemory);
        }

        foreach (ParticleDefinition pd in loaded)
        {
            // Definitions with no usable event name or resource path are dropped and can never be
            // looked up.
            if (pd.EventName == string.Empty ||
                pd.EventName == "DefaultName" ||
                string.IsNullOrEmpty(pd.ResourcesPath))
            {
                continue;
            }

            // With the manager on, only the definition is stored. Its System stays unset until the
            // manager calls LoadInstanceIntoMemory.
            if (MemoryManager.UseManager)
            {
                ParticleLookup.Add(pd.EventName, pd); continue;
            }

            // A yield after each prefab load spreads the loading over several frames.
            GameObject Loaded = Resources.Load(pd.ResourcesPath) as GameObject; yield return 0;

            if (!Loaded)
            {
                Console.LogWarning("Failed to load path:" + pd.ResourcesPath + " for " + pd.EventName);
                continue;

            }
            pd.System = Loaded;

            // Add throws on a duplicate event name, which ends this coroutine.
            ParticleLookup.Add(pd.EventName, pd);

        }
        yield return 0;
	}

    public static GameObject LoadInstanceIntoMemory(string ID, out bool AddToGroup)
    {
        AddToGroup = true;
        // Throws KeyNotFoundException for an ID that was never registered. The stored System
        // becomes an instance of the prefab, and GetParticle later clones that instance.
        ParticleDefinition pd = ParticleLookup[ID];
        GameObject Loaded = Resources.Load(pd.ResourcesPath) as GameObject;

        if (!Loaded && !string.IsNullOrEmpty(pd.ResourcesPath))
        {
            Console.LogWarning("Failed to load path:" + pd.ResourcesPath + " for " + pd.EventName);
            return Loaded;
        }

        Loaded = GameObject.Instantiate(Loaded);
        pd.System = Loaded;

        ParticleLookup[ID] = pd;
        return Loaded;
    }
    public static void RecycleFromMemory (string ID)
    {
        ParticleDefinition pd = ParticleLookup[ID];

        // Destroys the cached instance. A later GetParticle then finds System missing and asks the
        // manager to cache it again.
        GameObject.Destroy(pd.System);

        ParticleLookup[ID] = pd;
    }

    private static void SetLayerRecursively(GameObject obj, int newLayer)
    {
        if (null == obj)
        {
            return;
        }

        obj.layer = newLayer;

        foreach (Transform child in obj.transform)
        {
            if (null == child)
            {
                continue;
            }
            SetLayerRecursively(child.gameObject, newLayer);
        }
    }

    /// <summary>
    /// Adds the handler to an existing entry for the key, or appends a new entry, so all handlers
    /// for one key run together in the order they were added.
    /// </summary>
    public static void AddAction(string key, System.Action<ParticleSystem> action)
    {
        foreach (ParticleAction pa in Actions)
        {
            if (pa.NameContains == key)
            {
                pa.Action += action;
                return;
            }
        }

        ParticleAction NewAction = new ParticleAction();
        NewAction.Action = action;
        NewAction.NameContains = key;

        Actions.AddLast(NewAction);
    }

    /// <summary>
    /// Removing the last handler drops the key's entry, so LookForActionsOn calls no empty Action.
    /// </summary>
    public static void RemoveAction(string key, System.Action<ParticleSystem> action)
    {
        foreach (ParticleAction pa in Actions)
        {
            if (pa.NameContains == key)
            {
                pa.Action -= action;
                if (pa.Action == null) Actions.Remove(pa);
                return;
            }
        }
    }

    public static GameObject GetParticle(string EventName)
    {
        // Without a position the prefab's own transform is used. The two-argument overload also
        // keeps the prefab's rotation.
        return GetParticle(EventName, Vector2.zero, Quaternion.identity, false, false);
    }

    public static GameObject GetParticle(string EventName, Vector3 position)
    {
        return GetParticle(EventName, position, Quaternion.identity, true, false);
    }

    public static GameObject GetParticle(string EventName, Vector3 position, Quaternion rotation)
    {
        return GetParticle(EventName, position, rotation, true, true);
    }

    private static GameObject GetParticle(string EventName, Vector3 position, Quaternion rotation, bool UsePosition, bool UseRotation)
    {
        // In low-resolution mode a registered "@Low" variant takes over, so "Spark" becomes
        // "Spark@Low" when that key exists.
        if (AnimationLoader.LowRez && ParticleLookup.ContainsKey(EventName + "@Low"))
        {
            EventName += "@Low";
        }

        if(!ParticleLookup.ContainsKey(EventName))
        {
            return null;
        }        

        ParticleDefinition pd = ParticleLookup[EventName];

		// An unloaded System first asks the memory manager to cache this event.
		if (!pd.System)
		{
            MemoryManager.Cache(MemoryManager.PriorityMemType.POISONING_PARTICLES, pd.EventName);
		}

        // If System is still unset, the entry is removed, so later requests for this name return
        // null straight away.
        if (!pd.System)
        {
            ParticleLookup.Remove(EventName);
            return null;
        }

        Quaternion _rotation = UseRotation ? rotation : pd.System.transform.rotation;
        Vector3 _position = UsePosition ? position : pd.System.transform.position;

        GameObject spawned = GameObject.Instantiate(pd.System, _position, _rotation) as GameObject;

        spawned.SetActive(true);

        // Renaming drops the clone suffix that Instantiate adds, so the root keeps the prefab's
        // name.
        spawned.name = pd.System.name;

        ParticleSystem[] particles = spawned.GetComponentsInChildren<ParticleSystem>();
        foreach (var particle in particles)
        {
            // Every ParticleSystem in the copy, the root included, gets the layer and its matching
            // handlers.
            particle.GetComponent<Renderer>().sortingLayerName = SortingIds[SortingLayerID];
            LookForActionsOn(particle);
        }

        return spawned;
    }

    private static void LookForActionsOn(ParticleSystem particleSystem)
    {
        // Each piece of the name is tested against every key with Grid.FastStartsWith. A handler
        // runs once per matching piece, so it can run more than once on a single system.
        string[] parsed = particleSystem.name.Split('_');

        foreach (ParticleAction action in Actions)
        {
            foreach (string str in parsed)
            {
                if (Grid.FastStartsWith(str, action.NameContains))
                {
                    action.Action(particleSystem);
                }
            }
        }
    }

    public static List<ParticleDefinition> LoadParticlesFromFile()
    {
        // A missing asset or any failure while parsing yields an empty list, so one bad entry
        // discards the whole file. Non-array JSON leaves vals null, and the foreach then throws
        // into the catch.
        TextAsset textAsset = Resources.Load("Particles/Definitions") as TextAsset;

        if (!textAsset)
        {
            return new List<ParticleDefinition>();
        }

        List<ParticleDefinition> ToReturn = new List<ParticleDefinition>();

        try
        {
            List<object> vals = MiniJSON.Json.Deserialize(textAsset.text) as List<object>;
            foreach (object obj in vals)
            {
                ParticleDefinition PD = new ParticleDefinition();
                PD.Deserialize(obj as Dictionary<string, object>);

                ToReturn.Add(PD);
            }
        }
        catch (System.Exception)
        {
            return new List<ParticleDefinition>();
        }

        return ToReturn;
    }
}
////////////////////////////////

[RequireComponent(typeof(ParticleSystem))]
public class ParticleRez : MonoBehaviour
{
    public int HighMaxParticle;
    public int LowMaxParticle;

    public float HighEmission;
    public float LowEmission;

    /// <summary>
    /// Picks the Low pair of inspector values when AnimationLoader.LowRez is set, and the High pair
    /// otherwise.
    /// </summary>
    void Awake()
    {
        ParticleSystem sys = this.GetComponent<ParticleSystem>();
        sys.emissionRate = AnimationLoader.LowRez ? LowEmission : HighEmission;
        sys.maxParticles = AnimationLoader.LowRez ? LowMaxParticle : HighMaxParticle;
    }
}
////////////////////////////////
// Objects

public class Zapper : MonoBehaviour
{
    public float Life;
    public float T;
    public Vector3 Origin;
    public Vector3 Dest;

    float dist;
    Vector3 scale;

    /// <summary>
    /// Grows the Y scale from 0 to dist over T seconds, sped up by Grid.AnimationSpeed once the
    /// player has tapped. Life is clamped to T, so the beam stops at full length.
    /// </summary>
    void Update()
    {
        if (Life < T)
        {
            if (!Spawner.PlayerTapped)
            {
                Life += Time.deltaTime;
            }
            else
            {
                Life += Time.deltaTime * Grid.AnimationSpeed;
            }
            if (Life > T)
                Life = T;
        }
        scale.y = (Life / T) * dist;
        this.transform.localScale = scale;
    }

    public void Init(float life, Vector3 origin, Vector3 dest)
    {
        Origin = origin;
        Dest = dest;
        T = life;
        Life = 0;

        scale = this.transform.localScale;
        scale.y = 0;
        this.transform.localScale = scale;

        // Points local up along the line to dest, so scaling Y stretches the object toward it.
        this.transform.up = dest - origin;
        // The final Y scale is twice the distance, so points 3 units apart end at a scale of 6.
        dist = Vector3.Distance(origin, dest) * 2;
    }

    /// <summary>
    /// Builds a parent that holds an "ElectricBeam" particle, so the Zapper's scaling also
    /// stretches the beam. Anim is the growth time, and PersistLife is passed with the parent to
    /// TimedObject.Create.
    /// </summary>
    public static Zapper Create(float Anim, float PersistLife, Vector3 origin, Vector3 Destination)
    {
        GameObject zapperObject = new GameObject("Zapper");
        zapperObject.transform.position = origin;

        GameObject beam = MuckBuddieParticles.GetParticle("ElectricBeam", Color.white, origin, 2);
        beam.transform.parent = zapperObject.transform;

        Zapper zap = zapperObject.AddComponent<Zapper>();
        zap.Init(Anim, origin, Destination);

        Gridv2.TimedObject.Create(PersistLife, zapperObject);

        return zap;
    }
}
