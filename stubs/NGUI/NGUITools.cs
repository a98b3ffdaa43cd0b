// Stand-in for NGUI 2.x's NGUITools: the helpers the game calls (activation, adding children,
// finding components up the tree, layers).
using UnityEngine;

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    // A new empty object under parent, at the parent's origin, on the parent's layer.
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject("GameObject");
        Attach(parent, go);
        return go;
    }

    // A copy of prefab under parent, at the parent's origin with no rotation and unit scale, on the
    // parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        Attach(parent, go);
        return go;
    }

    // A new object under parent carrying a new T.
    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
    }

    // The first T on go or, failing that, on its parents up to the root; null if none.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    // Puts go and everything under it on the layer.
    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            SetLayer(t.GetChild(i).gameObject, layer);
        }
    }
}
