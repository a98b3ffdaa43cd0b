/*
 * Stacks the given objects in a column under this object at equal spacing, destroying the objects
 * from the previous call. OnDrag moves the column vertically, clamped between 0 and MaxY.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid_JW : ScreenComponent
{
    public float spacing;
    public float bottomOffset;

    float MaxY;

    List<GameObject> Children = new List<GameObject>();

	public void ResetAndSet(List<GameObject> Children)
    {
        Reset();
        for (int i = 0; i < Children.Count; i++)
        {
            if (Children[i])
            {
                AddChild(Children[i]);
            }
        }
        // Upper drag limit; for example, spacing -50, 5 entries and bottomOffset -100 give 150.
        // Count uses the list that was passed in, so null entries count toward it too.
        MaxY = -spacing * Children.Count + bottomOffset;
        if (MaxY < 0)
            MaxY = 0;

    }


    
    public void Reset()
    {
        for (int i = 0; i < Children.Count; i++)
        {
            UnityEngine.Object.Destroy(Children[i]);
        }
        Children.Clear();
    }

    private void AddChild(GameObject go)
    {
        go.transform.parent = transform;
        // The nth child added sits at y = n × spacing.
        go.transform.localPosition = new Vector3(0, spacing * Children.Count, 0);
        Children.Add(go);


    }

    public void OnDrag(Vector3 delta)
    {
        Vector3 pos = transform.localPosition;

        pos += delta;
        if (pos.y > MaxY)
        {
            pos.y = MaxY;
        }
        if (pos.y <= 0)
        {
            pos.y = 0;
        }
        transform.localPosition = pos;
    }


}
