/*
 * Plain data for one child clip of a state definition; Animv2Base creates a runner per Name and
 * hands it this object through Set.
 */
using UnityEngine;

public class Animv2Clip
{
    public string Name = string.Empty;
    public string Anim = string.Empty;
    public string Start_Frame = string.Empty;
    public float Delay = 0;

    public Vector3 OffSet = Vector2.zero;
    public bool IsParentOffset = false;
    public float Depth = -100f;

    public Vector3 Rotation = Vector3.zero;
    public int LayerIDMinusOne = 0;


}
