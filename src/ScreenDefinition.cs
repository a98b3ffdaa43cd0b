/*
 * One catalog entry that links a screen name, its Resources path and a state name, with a compact
 * dictionary form for storage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScreenDefinition : iJSON
{
	[HideInInspector]
	public string ResourcesPath;

	public GameObject ScreenObj;

	public bool FoldOut;

	public string ScreenName;

	public string StateName = "All";

	public IDictionary Serialize()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		// When the path equals the name, only "A" is written. Path "Shop", name "Shop" and state
		// "All" serialize to {"A":"Shop"}.
		if (ResourcesPath == ScreenName)
		{
			dictionary.Add("A", ResourcesPath);
		}
		else
		{
			dictionary.Add("R", ResourcesPath);
			dictionary.Add("S", ScreenName);
		}
		// "s" is written only when the state differs from the default "All".
		if (StateName != "All")
		{
			dictionary.Add("s", StateName);
		}
		return dictionary;
	}

	public void Deserialize(IDictionary obj)
	{
		if (obj.Contains("A"))
		{
			// Short keys take precedence over the long field names when reading.
			ResourcesPath = (ScreenName = (string)obj["A"]);
		}
		else
		{
			if (obj.Contains("R"))
			{
				ResourcesPath = (string)obj["R"];
			}
			else
			{
				ResourcesPath = (string)obj["ResourcesPath"];
			}
			if (obj.Contains("S"))
			{
				ScreenName = (string)obj["S"];
			}
			else
			{
				ScreenName = (string)obj["ScreenName"];
			}
		}
		if (obj.Contains("s"))
		{
			StateName = (string)obj["s"];
		}
		else if (obj.Contains("StateName"))
		{
			StateName = (string)obj["StateName"];
		}
		else
		{
			// Resetting to "All" keeps a reused object from carrying over an earlier state.
			StateName = "All";
		}
	}
}
