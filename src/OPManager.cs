using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Object pools, one per prefab. `Pool[prefab]` gives that prefab's pool, made on first use, and
/// `Pool[copy]` the pool a copy came from. A copy handed out is active; Destory deactivates it
/// where it is and keeps it for the next Instantiate.
/// </summary>
public class OPManager
{
    public static OPManager Pool = new OPManager();

    private static Dictionary<GameObject, ObjectPool> ByPrefab = new Dictionary<GameObject, ObjectPool>();
    private static Dictionary<GameObject, ObjectPool> ByCopy = new Dictionary<GameObject, ObjectPool>();

    public ObjectPool this[GameObject key]
    {
        get
        {
            if (ByCopy.ContainsKey(key))
                return ByCopy[key];
            if (!ByPrefab.ContainsKey(key))
                ByPrefab.Add(key, new ObjectPool(key));
            return ByPrefab[key];
        }
    }

    /// <summary>
    /// True for a copy that came from a pool.
    /// </summary>
    public static bool Exists(GameObject o)
    {
        return ByCopy.ContainsKey(o);
    }

    public static void Destory(GameObject o)
    {
        Pool[o].Destory(o);
    }

    /// <summary>
    /// Makes the prefab's pool with Count inactive copies ready.
    /// </summary>
    public static void CreatePool(int Count, GameObject prefab)
    {
        ObjectPool p = Pool[prefab];
        for (int i = 0; i < Count; i++)
            p.Destory(p.Copy());
    }

    public class ObjectPool
    {
        private GameObject Prefab;
        private List<GameObject> Free = new List<GameObject>();

        public ObjectPool(GameObject prefab)
        {
            Prefab = prefab;
        }

        /// <summary>
        /// Reuses a parked copy, skipping any destroyed while parked, else makes a new one.
        /// </summary>
        public T Instantiate<T>()
        {
            GameObject o = null;
            while (o == null && Free.Count > 0)
            {
                o = Free[Free.Count - 1];
                Free.RemoveAt(Free.Count - 1);
            }
            if (o == null)
                o = Copy();
            o.SetActive(true);
            return typeof(T) == typeof(GameObject) ? (T)(object)o : o.GetComponent<T>();
        }

        public GameObject Copy()
        {
            GameObject o = Object.Instantiate(Prefab);
            ByCopy.Add(o, this);
            return o;
        }

        /// <summary>
        /// A copy already parked stays parked once.
        /// </summary>
        public void Destory(GameObject o)
        {
            o.SetActive(false);
            if (!Free.Contains(o))
                Free.Add(o);
        }
    }
}
