using System;
using UnityEngine;

/// <summary>
/// Singleton pool of floating score labels; the template prefab is a child of this object.
/// </summary>
public class DynamicScore : MonoBehaviour
{
    private static DynamicScore Instance; //Shouldn't be more then one right?
    private GameObject _ScorePrefab; //Doesn't change, so cache it!
    public GameObject ScorePrefab
    {
        get
        {
            //If we haven't yet assigned the variable (or it's null because we messed up somewhere!), assign it from control child!
            if (!_ScorePrefab)
            {
                _ScorePrefab = ButtonCatalog.Get(Instance.transform, "DynamicScorePart");
                _ScorePrefab.SetActive(false);  //Disable it, apply in code!
            }
            return _ScorePrefab;
        }
    }
    public bool DebugAdd = false;
    
    void Awake()
    {
        Instance = this; //Make static
        // The pool holds 40 objects.
        OPManager.CreatePool(40, ScorePrefab); //Create a max of 40! Should be the most dynamics possible!
    }

    public static void Clear()
    {
        for (int i = 0; i < Instance.transform.childCount; i++)
        {
            GameObject g = Instance.transform.GetChild(i).gameObject;
            // The template is a child too, so it is skipped to avoid pooling it away.
            if (g != Instance.ScorePrefab)
                OPManager.Pool[g].Destory(g);
        }
    }

    public static void Add(string text, float life, Vector3 Pos, float delay, Color overlay)
    {
        if (Instance.DebugAdd)
            Console.Log("Adding " + text);

        // A z of -4 keeps labels in front of the grid.
        Pos.z = -4f;
        GameObject label = OPManager.Pool[Instance.ScorePrefab].Instantiate<GameObject>();
        label.transform.parent = Instance.transform;
        DynamicScorePart dyn = label.GetComponentInChildren<DynamicScorePart>();
        dyn.transform.localScale = Vector3.one * .01f;
        label.transform.position = Pos;

        dyn.Set(text, life, delay, overlay, "DynamicScoreAnim");
    }

    public static int Count
    {
        get
        {
            // Minus one excludes the disabled template child. With the template and three labels,
            // Count is 3.
            return Instance.transform.childCount - 1;
        }
    }
}
