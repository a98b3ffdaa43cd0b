/*
 * Holds the parsed screen catalog: a scene object name per state, and the list of screen
 * definitions. It converts them to and from JSON-style dictionaries.
 */
using System.Collections;
using System.Collections.Generic;

public class ScreenCatalogProperties : iJSON
{
	public Dictionary<string, string> StateObjects = new Dictionary<string, string>();
	public List<ScreenDefinition> Definitions = new List<ScreenDefinition>();

	public IDictionary Serialize()
	{
		return new Dictionary<string, object>
		{
			["StateObjects"] = StateObjects,
			["Definitions"] = Definitions
		};
	}

	public void Deserialize(IDictionary obj)
	{
		// Both collections are cleared before refilling. A missing or non-dictionary section
		// becomes null, and its loop then throws.
		StateObjects.Clear();
		IDictionary stateObjects = obj["StateObjects"] as IDictionary;
		foreach (DictionaryEntry item in stateObjects)
		{
			// Keys and values are stored through ToString, and a duplicate key throws.
			StateObjects.Add(item.Key.ToString(), item.Value.ToString());
		}
		Definitions.Clear();
		IList definitions = obj["Definitions"] as IList;
		foreach (object entry in definitions)
		{
			ScreenDefinition screenDefinition = new ScreenDefinition();
			// An entry that is not a Dictionary<string, object> is passed on as null.
			screenDefinition.Deserialize(entry as Dictionary<string, object>);
			Definitions.Add(screenDefinition);
		}
	}
}
