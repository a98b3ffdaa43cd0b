/*
 * Keeps one generator per string key for the whole run, and each key holds a single element type.
 * A request under the wrong type gets null from AddGenerator or a new empty generator from Get.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneratorEngine
{
	private static Dictionary<string, object> genLookup = new Dictionary<string, object>();

	public static Generator<T> AddGenerator<T>(string keyword) where T : IFuel
	{
		if (genLookup.ContainsKey(keyword))
		{
			Console.Log("Trying to add a generator trhat already exists!");
			if (genLookup[keyword] is Generator<T>)
			{
				return (Generator<T>)genLookup[keyword];
			}
			return null;
		}
		genLookup.Add(keyword, new Generator<T>());
		return (Generator<T>)genLookup[keyword];
	}

	public static Generator<T> Get<T>(string key) where T : IFuel
	{
		if (!genLookup.ContainsKey(key))
		{
			Console.Log("Unknown Generator " + key);
			// The new generator is not stored, so items added to it are lost to later Get calls.
			return new Generator<T>();
		}
		if (!(genLookup[key] is Generator<T>))
		{
			Console.Log("Invalid Cast " + key + typeof(T));
			return new Generator<T>();
		}
		return (Generator<T>)genLookup[key];
	}
}
