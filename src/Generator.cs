/*
 * Picks entries at random in proportion to their weights. Entries are kept in insertion order and
 * matched to one another by Comparator, and each change marks the cache dirty. On the next draw,
 * Clean turns the weights into running bounds on a 0–1000 scale, and GetNextFuel binary-searches a
 * random roll among those bounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class Fuel<T>
{
	public float weight;

	public IFuel Value;

	public object[] args;
}
public class Generator<T> : GeneratorEngine where T : IFuel
{
	private List<Fuel<T>> GenerationNodes = new List<Fuel<T>>();

	/// <summary>
	/// Holds one running bound per node, in the same order as GenerationNodes.
	/// </summary>
	private List<int> CachedData = new List<int>();

	public System.Type typeCheck;

	private bool IsDrity;

	private const int precision = 1000;

	public int Count => GenerationNodes.Count;

	public T GetNextValue()
	{
		return (T)GetNextFuel().Value;
	}

	public Fuel<T> GetNextFuel()
	{
		if (IsDrity)
		{
			Clean();
		}
		// The int overload excludes 1000, so rolls run from 0 to 999. A roll equal to a bound
		// picks that bound's node; otherwise ~index is the first larger bound.
		int index = Random.Range(0, 1000);
		index = CachedData.BinarySearch(index);
		if (index < 0)
		{
			index = ~index;
		}
		else
		{
			// A zero-weight node shares its bound with the node before it, which takes the hit.
			while (index > 0 && CachedData[index - 1] == CachedData[index])
			{
				index--;
			}
		}
		// Per-node truncation can leave the last bound under 1000: seven equal weights give 142
		// each and a last bound of 994, so a roll of 996 yields ~index 7 and is clamped to node 6.
		// With no nodes the clamp gives -1, so draw only after adding.
		if (index >= GenerationNodes.Count)
		{
			index = GenerationNodes.Count - 1;
		}
		return GenerationNodes[index];
	}

	private void Clean()
	{
		CachedData.Clear();
		float totalWeight = 0f;
		for (int i = 0; i < GenerationNodes.Count; i++)
		{
			totalWeight += GenerationNodes[i].weight;
		}
		int bound = 0;
		for (int j = 0; j < GenerationNodes.Count; j++)
		{
			CachedData.Add((int)(GenerationNodes[j].weight / totalWeight * 1000f) + bound);
			bound = CachedData[j];
		}
		IsDrity = false;
	}

	private void Search(T Type, out Fuel<T> node)
	{
		foreach (Fuel<T> generationNode in GenerationNodes)
		{
			if (generationNode.Value.Comparator == Type.Comparator)
			{
				node = generationNode;
				return;
			}
		}
		node = null;
	}

	public void Set(T type, float weight)
	{
		Search(type, out Fuel<T> node);
		if (node == null)
		{
			Console.Log("Value not found in Generator: " + type);
			return;
		}
		node.weight = weight;
		IsDrity = true;
	}

	public Fuel<T> Get(T type)
	{
		Search(type, out Fuel<T> node);
		return node;
	}

	public void Clear()
	{
		GenerationNodes.Clear();
		IsDrity = true;
	}

	public void Remove(T type)
	{
		Search(type, out Fuel<T> node);
		if (node != null)
		{
			GenerationNodes.Remove(node);
			IsDrity = true;
		}
	}

	public void Add(T type)
	{
		Add(new Fuel<T>
		{
			Value = type,
			weight = type.Weight
		});
	}

	public void Add(Fuel<T> fuel)
	{
		// This is an exact runtime type match, so a subclass of T is rejected.
		if (fuel.Value.GetType() != typeof(T))
		{
			Console.Log("Unable to add, Types do not match!" + fuel.Value.GetType() + ":" + typeof(T));
			return;
		}
		Search((T)fuel.Value, out Fuel<T> node);
		if (node != null)
		{
			node.weight = fuel.weight;
			node.args = fuel.args;
		}
		else
		{
			GenerationNodes.Add(fuel);
		}
		IsDrity = true;
	}

	public bool Contains(T type)
	{
		Search(type, out Fuel<T> node);
		return node != null;
	}
}
