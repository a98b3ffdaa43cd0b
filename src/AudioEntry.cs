/*
 * One audio event definition, read from and written to a JSON dictionary with one-letter keys.
 * Deserialize sets only the fields whose key is present, so absent keys leave the defaults.
 * Serialize writes optional keys only when they differ from those defaults, so the two round-trip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
public class AudioEntry :iJSON
{
	public string EventName;
	public float Delay;
	public bool Loop;
	public bool LogEvent;
	public bool FoldOut;
	public AudioClip Audio;
	[HideInInspector]
	public string ResourcesPath;
	public AudioType Type = AudioType.SFX;
	public bool SelfDestory = true;
	public float Volume = 1;
	public void Deserialize(IDictionary dict)
	{
		
		if (dict.Contains ("E"))
		{
			EventName = (string)dict["E"];
		}
		if (dict.Contains ("R"))
		{
			// The stored path is always prefixed with "Audio/".
			ResourcesPath = "Audio/" + (string)dict["R"];
		}
		if (dict.Contains ("D"))
		{
			Delay = float.Parse(dict["D"].ToString());
		}
		if (dict.Contains ("T"))
		{
			// The type is stored as its integer enum value.
			Type = (AudioType)int.Parse(dict["T"].ToString());
		}
		object t;
		// Flags accept a bool or an integer, where only 1 means true.
		if (dict.Contains ("S"))
		{
			t = dict["S"];
			if (t is bool)
				SelfDestory = (bool)t;
			else
			SelfDestory = int.Parse(t.ToString()) == 1;
		}
		if (dict.Contains ("L"))
		{
			t = dict["L"];
			if (t is bool)
				Loop = (bool)t;
			else
			Loop = int.Parse(t.ToString()) == 1;
		}
		if (dict.Contains ("l"))
		{
			t = dict["l"];
			if (t is bool)
				LogEvent = (bool)t;
			else
			LogEvent = int.Parse(t.ToString()) == 1;
		}
		if (dict.Contains ("V"))
		{
			Volume = float.Parse(dict["V"].ToString());
		}
		if (LogEvent)
			Console.Log("Audio Data: " + Json.Serialize(dict));
	}
	public IDictionary Serialize()
	{
		Dictionary<string, object> output = new Dictionary<string, object>();
		
		output.Add("E", EventName);
		// The "Audio/" prefix is left out, because Deserialize adds it on read.
		output.Add("R", ResourcesPath.Substring("Audio/".Length));
		if (Delay != 0)
			output.Add("D", Delay);
		if (Type != AudioType.SFX)
			output.Add("T", (int)Type);
		// Written only when false, so the value is always 0; "L" and "l" below are likewise always
		// 1.
		if (!SelfDestory)
			output.Add("S", (SelfDestory) ? 1 : 0);
		if (Loop)
			output.Add("L", (Loop) ? 1 : 0);
		if (LogEvent)
			output.Add("l", (LogEvent) ? 1 : 0);
		if(Volume!=1)
		output.Add("V", Volume);
		
		return output;
	}
}
