/*
 * Makes an item lag behind its container on a spring, worked out in the space of the ancestor
 * three levels above it. TransformTo and TransformFrom convert between the item's parent space and
 * that ancestor space using only positions and scales. Update springs the stored ancestor-space
 * position toward the parent's origin and writes it back as the local position. The spring's
 * strength depends on the finger reported by the enclosing KineticScrolling.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpringKineticScrolling : MonoBehaviour 
{
    public float MaxSpringStrengh = 100;
    public float DistanceDiminish = .04f;
    private Vector3 LastPosition;

    private KineticScrolling Parent;
    private Vector3 LastFingerPos;

    public bool Horizontal = true;

    private Stack<Transform> stack = new Stack<Transform>();

    void Start()
    {
        LastPosition = TransformTo(transform.localPosition, 2);
        Parent = GetComponentInParent<KineticScrolling>();
    }

    /// <summary>
    /// Applies each ancestor's scale, then its position, climbing itercount levels or until the
    /// root. With one parent scaled 2 at position 10, a local 3 becomes 16.
    /// </summary>
    protected Vector3 TransformTo(Vector3 local, int itercount)
    {
        Transform parent = transform.parent;

        for (int i = 0; i < itercount; i++)
        {
            local = Vector3.Scale(local, parent.localScale);
            local += parent.localPosition;
            parent = parent.parent;

            if(!parent)
            {
                break;
            }
        }

        return local;
    }

    /// <summary>
    /// Undoes TransformTo from the outermost ancestor inward. 16 minus 10 leaves 6, and dividing by
    /// the accumulated scale 2 gives 3.
    /// </summary>
    protected Vector3 TransformFrom(Vector3 local, int itercount)
    {
        stack.Clear();
        Transform parent = transform.parent;
        for (int i = 0; i < itercount; i++)
        {
            stack.Push(parent);
            parent = parent.parent;

            if(!parent)
            {
                break;
            }
        }

        Vector3 scale = Vector3.one;
        while(stack.Count > 0)
        {
            parent = stack.Pop();
            local -= Vector3.Scale(scale, parent.localPosition);
            scale = Vector3.Scale(scale, parent.localScale);
        }
        
        return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
    }

    protected Vector3 TransformFinger(Vector3 world, int itercount)
    {
        Transform parent = transform.parent;
        for (int i = 0; i < itercount; i++)
        {
            parent = parent.parent;
        }
        
        return parent.InverseTransformPoint(world);
    }

    void Update()
    {
        // The target is where a local position of zero lies in ancestor space.
        Vector3 localPos = TransformTo(Vector3.zero, 2);

        float strengh = MaxSpringStrengh;

        if(Parent && Parent.GetFingerDown())
        {
            LastFingerPos = TransformFinger(Parent.FingerPos, 2);
        }
        else
        {
            strengh *= .5f;
        }

        float localVal, lastVal, lastFingerVal;

        if(Horizontal)
        {
            localVal = localPos.x;
            lastVal = LastPosition.x;
            lastFingerVal = LastFingerPos.x;
        }
        else
        {
            localVal = localPos.y;
            lastVal = LastPosition.y;
            lastFingerVal = LastFingerPos.y;
        }

        float Dir = Mathf.Sign(localVal - lastVal);

        // When the target lies on the other side of the lagged position from the finger, full
        // strength applies. Otherwise strength is divided by DistanceDiminish times the finger's
        // distance. With the finger down 50 units away, that gives 100 / (0.04 * 50) = 50.
        if(Dir != Mathf.Sign(lastFingerVal - lastVal))
        {
            strengh = MaxSpringStrengh;
        }
        else
        {
            float diff = lastFingerVal - lastVal;
            diff = Mathf.Abs(diff);

            strengh /= DistanceDiminish * diff;
        }

        LastPosition = NGUIMath.SpringLerp(LastPosition, localPos, strengh, Time.deltaTime);
        transform.localPosition = TransformFrom(LastPosition, 2);
    }
}
