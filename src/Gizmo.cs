/*
 * Base for gizmos, plus a static registry of them. AllGizmos holds one prototype per gizmo id.
 * SetSelectedGizmos builds fresh instances through Create, and RunEvent passes each event to every
 * selected gizmo. Lookup tables map gizmo ids to Defines values, store object ids and store
 * product types. IsUnlocked follows a product's unlock goal to its high score. MaxTimeInit keeps
 * the largest value set since the last GameInit event.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Gizmo
{
    public abstract int ID { get; }
    public abstract string Name { get; }

    /// <summary>
    /// Gizmo ids by name.
    /// </summary>
    public static class Gizmos
    {
        public const int ScoreMult = 3;
    }

    private static Gizmo[] SelectedGizmos = new Gizmo[0];
    /// <summary>
    /// The position in this array is the id that SetSelectedGizmos looks up.
    /// </summary>
    private static Gizmo[] AllGizmos = new Gizmo[]
    {
        new InkysCage(),
        new PressureGuage(),
        new ForkZapper(),
        new ScoreMultiplier(),
        new BlobZapper(),
        new TimeFreeze(),
        new Phase3Boost(),
        new BombGenerator(),
        new SpecialGenerator(),
		new Donuts(),
        new RainbowGenerator(),
        new MarshmallowNegator()
    };
    /// <summary>
    /// Called on a prototype from AllGizmos to produce the instance that gets selected.
    /// </summary>
    public abstract Gizmo Create();

	public static float _MaxTimeInit = 0;
	public static float MaxTimeInit
	{
		get { return _MaxTimeInit; }
		set
		{
			// Smaller values are ignored. After sets of 5 then 3 it holds 5 until GameInit resets
			// it to 0.
			if(value > _MaxTimeInit)
				_MaxTimeInit = value;
		}
	}
    public static void SetSelectedGizmos(int[] Ids)
    {
        Gizmo[] created = new Gizmo[Ids.Length];
        for (int i = 0; i < Ids.Length; i++)
        {
            // Ids outside AllGizmos are skipped, and their empty slots are left out below.
            if (Ids[i] < 0 || Ids[i] >= AllGizmos.Length)
                continue;
            created[i] = AllGizmos[Ids[i]].Create();
        }
        // Example: ids {3, 20, 0} leave null at index 1, and FindAll packs the result down to two
        // gizmos.
        SetSelectedGizmos(System.Array.FindAll(created, g => g != null));
    }

    public static void SetSelectedGizmos(Gizmo[] Gizmos)
    {
        // Replaces the selection as a whole; the array reference itself is stored.
        SelectedGizmos = Gizmos;
    }

    public static Gizmo[] GetCurrentlySelected()
    {
        return SelectedGizmos;
    }

    public static Gizmo GetCurrent(int id)
    {
        // The first selected gizmo whose ID matches wins; if none matches, the result is null.
        foreach (Gizmo gizmo in SelectedGizmos)
            if (gizmo.ID == id)
                return gizmo;

        return null;
    }

    public static void RunEvent(GizmoEvent eve)
    {
        RunEvent(eve, null);
    }

    public static void RunEvent(GizmoEvent eve, object obj)
    {
		// The running maximum is cleared before any gizmo handles GameInit, so each game starts
		// again from 0.
		if(eve == GizmoEvent.GameInit)
			_MaxTimeInit = 0;
        foreach (Gizmo gizmo in SelectedGizmos)
        {
            gizmo.RunEventInt(eve, obj);
        }
    }
    public abstract void RunEventInt(GizmoEvent eve, object obj);

    public static bool GizmoSelected(int id)
    {
        foreach (Gizmo gizmo in SelectedGizmos)
            if (gizmo.ID == id)
                return true;

        return false;
    }

    public static int GetCount(int id)
    {
        // Maps gizmo ids 0 to 11 to a Defines value; any other id gives -1.
        switch (id)
        {
            case 0:
                return Defines.GizmoInky;
            case 1:
                return Defines.GizmoPressure;
            case 2:
                return Defines.GizmoVacuum;
            case 3:
                return Defines.GizmoScoreMult;
            case 4:
                return Defines.BlobZapper;
            case 5:
                return Defines.TimeFreeze;
            case 6:
                return Defines.Phase3Boost;
            case 7:
                return Defines.BombGenerator;
            case 8:
                return Defines.SpecialGenerator;
            case 9:
                return Defines.ShockAWatt;
            case 10:
                return Defines.GizmoRainbowGenerator;
            case 11:
                return Defines.GizmoMarshmallowNegator;
        }
        return -1;
    }
	/// <summary>
	/// Maps a gizmo id to its store object id. Here -1 means no store object, and GetStoreOBJ also
	/// returns -1 for ids not listed.
	/// </summary>
	static Dictionary<int, int> GizmoToStoreID = new Dictionary<int, int>(){
        {0, 9},
        {1, -1},
        {2, 11},//Fork
        {3, 7},//Spot
        {4, 8},//Blob
        {5, 5},
        {6, -1},
        {7, 4},//BombGen   
        {8, 3},//Special     
        {9, 6},//Shock
		{10, 15},//Rainbow
		{11, 16}//negator
	};
	
    /// <summary>
    /// Maps a gizmo id to its product type. Id 1 is missing, so IsUnlocked returns false for it.
    /// </summary>
    static Dictionary<int, StoreDefinitions.ProductType> PtLookup = new Dictionary<int, StoreDefinitions.ProductType>()
        { { 0, StoreDefinitions.ProductType.MistakeFreezer},
        {2, StoreDefinitions.ProductType.ForkZapper},
        {6, StoreDefinitions.ProductType.Phase3Boost},
        {3, StoreDefinitions.ProductType.ScoreMult},
        { 4,StoreDefinitions.ProductType.BlobZap},
        {5, StoreDefinitions.ProductType.FreezeTime},
        {7, StoreDefinitions.ProductType.PotatoBombs},
        {8, StoreDefinitions.ProductType.SuperCharged },
        {9, StoreDefinitions.ProductType.ShockAWatt},
        {10, StoreDefinitions.ProductType.RainbowGenerator},
        {11, StoreDefinitions.ProductType.MarshmallowNegator}
        };
    public static Dictionary<StoreDefinitions.ProductType, int> ReversePtLookup = new Dictionary<StoreDefinitions.ProductType,int>();
    /// <summary>
    /// Builds the reverse map once, when the type is first used. Dictionary.Add throws if two gizmo
    /// ids share a product type.
    /// </summary>
    static Gizmo()
    {
        foreach (KeyValuePair<int, StoreDefinitions.ProductType> kvp in PtLookup)
            ReversePtLookup.Add(kvp.Value, kvp.Key);
    }

	internal static int GetStoreOBJ(int id)
	{
		if(GizmoToStoreID.ContainsKey(id))
			return GizmoToStoreID[id];
		return -1;
	}
	internal static List<int> GetCurrentlySelectedIds()
	{
		List<int> toReturn = new List<int>();
		foreach(Gizmo g in GetCurrentlySelected())
			toReturn.Add(g.ID);
		return toReturn;
	}

    internal static int GetTooltipID(int id)
    {
        // Example: gizmo 3 uses tooltip 103.
        return id + 100;
    }
	internal static bool IsUnlocked(int GizmoId)
	{
        if (!PtLookup.ContainsKey(GizmoId))
            return false;

        int GoalID = VisualStuff.ReverseUnlock[PtLookup[GizmoId]];
        // Goal ids below -1 mean the gizmo is always unlocked. For -1 and above, any positive high
        // score on that goal unlocks it.
        if (GoalID < -1 )
			return true;
        else
            return Defines.GetHighScore(GoalID) > 0;
	}
}
