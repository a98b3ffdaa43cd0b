/*
 * Keeps a static per-cell table of GridBonusItem objects, sized to the grid, created on first
 * access and rebuilt whenever the grid size changes. Create clones a hidden template into a cell
 * and raises Max. SearchAndUse checks a match's colour against the cell's bonus, spends it and
 * raises Current, so IsClear reports when every created bonus has been used. Serialize and
 * Deserialize save and restore the live items and both counters.
 */
using UnityEngine;
using System.Collections.Generic;
using Gridv2;
using System;
using System.Collections;
using EnumExtensions;

public static class GridBonus
{
    static GridBonusItem[,] _BonusSet;
	/// <summary>
	/// First access calls FirstCall, which builds the array and hooks grid resizes.
	/// </summary>
	private static GridBonusItem[,] BonusSet
	{
		get
		{
			if(_BonusSet == null)
			{
				FirstCall();
			}
			return _BonusSet;
		}
	}

    private static GameObject _Ref;
    /// <summary>
    /// The template is loaded once, hidden and left inactive, so it never runs itself; testing with
    /// !_Ref reloads it if the object has been destroyed.
    /// </summary>
    private static GameObject Ref
    {
        get
        {
            if(!_Ref)
            {
                _Ref = GameObject.Instantiate(Resources.Load("Defaults/GridBonusItemv2")) as GameObject;
                _Ref.name = "GridBonusItem_Ref";
                _Ref.hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector;
                _Ref.SetActive(false);
            }
            return _Ref;
        }
    }

    /// <summary>
    /// Current counts bonuses spent, Max counts bonuses created; IsClear compares the two.
    /// </summary>
    public static int Current { get; private set; }
    public static int Max { get; private set; }

	#region Robust Array
	public static void FirstCall()
	{
		ResetLength();
		// A resize replaces the array with an empty one of the new size; objects held in the old
		// array are not destroyed here.
		Gridv2.Grid.OnGridSizeChange += ResetLength;	
	}

	private static void ResetLength()
	{
		_BonusSet = new GridBonusItem[Gridv2.Grid.GRID_WIDTH, Gridv2.Grid.GRID_HEIGHT];
	}

	/// <summary>
	/// Out-of-range, empty and dying cells all return null, so callers treat each the same as no
	/// bonus.
	/// </summary>
	public static GridBonusItem Get(int x, int y)
	{
		if(x >= Gridv2.Grid.GRID_WIDTH || x < 0)
		{
			return null;
		}
		if(y >= Gridv2.Grid.GRID_HEIGHT || y < 0)
		{
			return null;
		}
		if(BonusSet[x, y] == null)
		{
			return null;
		}
		if (BonusSet[x, y].IsDestoryed)
		{
			return null;
		}
		return BonusSet[x, y];
	}
	#endregion

	public static int SearchAndUse(int x, int y, BlockType type, float currentAnimationTime, bool comboIt = false)
    {
        if(type == BlockType.Black)
        {
            return 0;
        }
		comboIt = false;
        GridBonusItem gbi = Get(x, y);
		// A match pays out if its type includes or equals the bonus colour; a rainbow bonus, and a
		// blackened one (whose Type reads Black), accept any colour except black.
		if(gbi != null && !gbi.IsBlack && type.Has(gbi.Type) == false && !type.Is(gbi.Type) && gbi.Type != BlockType.Rainbow)
		{
            return 0;
        }
        // Returns the item's mult as it was before spending, or 0 with no bonus: a red match on a
        // red bonus with mult 2 returns 2 and raises Current only if SpendLife reports the item
        // now dying. A black bonus first loses its layer and leaves Current unchanged.
        int mult = 0;
        if (gbi != null)
        {
            mult = gbi.mult;
            if(!comboIt)
            {
                if (gbi.SpendLife(currentAnimationTime, x, y))
                {
                    Current++;
                }
            }
            else
            {
                if(gbi.IsBlack)
                {
                    gbi.SpendLife(currentAnimationTime, x ,y);
                }
                else
                {
                    gbi.PTimer = currentAnimationTime;
                    gbi.mult += 1;
                    gbi.UpdateText();
                }
            }
        }
		return mult;
    }

    /// <summary>
    /// With Max 3 and Current 3 this is true; with no bonuses created, 0 equals 0 and it is also
    /// true.
    /// </summary>
    public static bool IsClear()
    {
        return Current == Max;
    }

    public static void Create(int x, int y, BlockType type, int mult, bool Black = false)
    {
		// An occupied slot is destroyed and replaced, but Max is still incremented below.
		if(Get(x, y) != null)
		{
			Console.LogError("Bonus is attempting to be created in an already used slot! Overriding...");
			GameObject.Destroy(Get(x,y).gameObject);
		}
        GameObject obj = GameObject.Instantiate(Ref);
        obj.name = "BONUS!";
        obj.SetActive(true);
        // The world position equals the grid coordinates, one unit per cell.
        obj.transform.position = new Vector3(x, y, 0);
        GridBonusItem bon = obj.GetComponent<GridBonusItem>();
        bon.Type = type;
        bon.mult = mult;
        bon.IsBlack = Black;
        Max++;
		BonusSet[x, y] = bon;
    }

	public static void Serialize(ref IDictionary hash)
	{
		List<object> allInfo = new List<object>();
		for(int i = 0; i < Gridv2.Grid.GRID_WIDTH; i++)
		{
			for(int k = 0; k < Gridv2.Grid.GRID_HEIGHT; k++)
			{
				// Dying items are already counted in Current, so only live ones are saved.
				if(Get(i, k) != null)
				{
					allInfo.Add(new Hashtable{
						{"x", i},
						{"y", k},
						{"type", (int)BonusSet[i, k].Type},
						{"mult", BonusSet[i, k].mult},
                        {"IsB", BonusSet[i, k].IsBlack},
						});
				}
			}
		}
		hash.Add("WC_GBData", allInfo);
		hash.Add("WC_GBC", Current);
		hash.Add("WC_GBM", Max);
	}

	public static void Deserialize(IDictionary hash )
	{
        // Order matters: Clear zeroes the counters, each Create raises Max, and then both counters
        // are overwritten with the saved values.
        Clear();
        List<object> allInfo = (List<object>)hash["WC_GBData"];
		for(int i = 0; i < allInfo.Count; i++)
		{
			IDictionary inner = allInfo[i] as IDictionary;
			// The unboxing casts need the stored values to be exactly int and bool; other boxed
			// numeric types throw InvalidCastException.
			Create((int)inner["x"], (int)inner["y"], (BlockType)inner["type"], (int)inner["mult"], (bool)inner["IsB"]);
		}
        Max = (int)hash["WC_GBM"];
        Current = (int)hash["WC_GBC"];
    }

	public static void Clear()
	{
		for (int i = 0; i < Gridv2.Grid.GRID_WIDTH; i++)
		{
			for (int k = 0; k < Gridv2.Grid.GRID_HEIGHT; k++)
			{
				// Every object is destroyed, dying ones included, and then both counters are
				// reset.
				if(BonusSet[i, k] != null)
					GameObject.Destroy(BonusSet[i, k].gameObject);
			}
		}
        Current = 0;
        Max = 0;
    }
}
