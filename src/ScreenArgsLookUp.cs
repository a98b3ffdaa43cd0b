/*
 * Returns the argument dictionary for a screen based on a lookup type. Most cases build a new
 * dictionary on each call, so a caller can change the result without affecting later calls.
 */
using System.Collections;
using System.Collections.Generic;

public static class ScreenArgsLookUp
{
	public static IDictionary GetArgs(ScreenArgsLookupType type)
	{
		switch (type)
		{
			case ScreenArgsLookupType.None:
				// None returns an empty dictionary with object keys, while the other built cases
				// use string keys. Values outside the listed cases reach the default and return
				// null.
				return new Dictionary<object, object>();
			case ScreenArgsLookupType.PassInGame:
				return new Dictionary<string, object>
				{
					["GameMessage"] = null,
					["IsMainMenu"] = false
				};
			case ScreenArgsLookupType.PassFromDeath:
				return new Dictionary<string, object>
				{
					["GameMessage"] = null,
					["IsMainMenu"] = false,
					["CostsEnergy"] = true
				};
			case ScreenArgsLookupType.LastChanceToTally:
				return new Dictionary<string, object>
				{
					["Collect"] = true,
					["Level"] = Spawner.LoadedLevel.ToString()
				};
			case ScreenArgsLookupType.UnlockToTally:
				// Unlike the other cases, this hands back whatever Spawner.EndGameStats holds
				// instead of building a dictionary here.
				return Spawner.EndGameStats;
			default:
				return null;
		}
	}
}
