/*
 * Configures one animated layer from an Animv2Clip and forwards animation calls to its
 * Animv2Renderer child. Set resolves depth, rotation, colouring and offset from the clip or
 * Animv2Def tables, sets the start frame and default animation, then reapplies transforms and
 * sorting. Each call that changes the animation or frame also calls ResetTransform, so the current
 * clip's offset and rotation stay applied. Parent is the root's Block, or its GridBonusItem if
 * there is no Block.
 */
using UnityEngine;

public class Animv2Runner : MonoBehaviour
{

	public Animv2Renderer Child;
	public Animv2Base Base;
	public GameObject ChildSprite;
	public IColor Parent;

	public float Depth;
	public bool Track;

	bool isColored;

	private Animation Anim;

	private Color32 white = new Color32(255, 255, 255, 255);
	/// <summary>
	/// White is returned unless a parent exists and the start frame is listed in ColoredPics.
	/// </summary>
	public Color32 Overlay { get { return (Parent == null || !isColored) ? white : Parent.BaseColor; } }


	public string DefaultFrame = string.Empty;
	public Vector3 BaseOffset;
	public Vector3 Euler;

	public Animv2Clip CurrentClip;
	void Awake()
	{
		Anim = GetComponent<Animation>();
	}
	void Start()
	{
		Parent = transform.root.GetComponent<Block>();
		if (Parent == null)
			Parent = transform.root.GetComponent<GridBonusItem>();
	}
	public void Reset(bool frompool)
	{
		isColored = false;
		transform.localEulerAngles = Vector3.zero;
		transform.localPosition = Vector3.zero;
		ChildSprite.transform.localScale = Vector3.one;
		ChildSprite.transform.localPosition = Vector3.zero;
		ChildSprite.transform.localEulerAngles = Vector3.zero;
		Child.transform.localEulerAngles = Vector3.zero;
		
		BaseOffset = Vector3.zero;
		Euler = Vector3.zero;
		
		// A fresh clip makes later ResetTransform calls read defaults instead of the previous
		// clip.
		CurrentClip = new Animv2Clip() ;
		if (Track)
			Console.Log("Reset Called");
		if (Anim)
		{
			Anim.Stop();
		}
		Child.Reset(frompool);
		Parent = transform.root.GetComponent<Block>();
		if (Parent == null)
			Parent = transform.root.GetComponent<GridBonusItem>();
	}
	public void ResetTransform()
	{

		
		transform.localEulerAngles = Vector3.zero;
		// IsParentOffset picks which of the two transforms carries BaseOffset, and the other one
		// is zeroed.
		transform.localPosition = CurrentClip.IsParentOffset ? BaseOffset : Vector3.zero;
		transform.localScale = Vector3.one;
		Child.transform.localEulerAngles = Euler;
		ChildSprite.transform.localEulerAngles = Vector3.zero;
		ChildSprite.transform.localPosition = !CurrentClip.IsParentOffset ? BaseOffset : Vector3.zero;
		
		
	}
	public void Set(Animv2Clip c, BlockType Type,float speed)
	{


		CurrentClip = c;
		// A depth of -100 falls back to DepthLookup by clip name, then to 0.
		if (c.Depth != -100) { Depth = c.Depth;}
		else if (Animv2Def.DepthLookup.ContainsKey(c.Name)) { Depth = Animv2Def.DepthLookup[c.Name]; }
		else { Depth = 0; }

		if (c.Rotation != Vector3.zero) { Euler = c.Rotation; }
		else { Euler = Vector3.zero; }

		// The raw start frame is checked here, not the tunnel-resolved one.
		isColored = Animv2Def.ColoredPics.Contains(c.Start_Frame);
		Child.Sr.sortingLayerName = "Watts";
		SetFrame(c.Start_Frame);
		DefaultFrame = c.Start_Frame;
		// The child ignores this when it already has a default, so Reset must run first.
		SetAnim(c.Anim, c.Delay);
 		Child.SetSpeed(speed);
		string resolvedFrame = Base.ParseTunnel(c.Start_Frame);
		if (Track)
			Console.Log("Set Called");
		// Priority: the clip's offset, then OverrideOffset by resolved frame, then BaseOffsets by
		// clip name, then zero.
		if (c.OffSet != Vector3.zero)
		{ BaseOffset = c.OffSet; }
		else if (Animv2Def.OverrideOffset.ContainsKey(resolvedFrame))
		{ BaseOffset = Animv2Def.OverrideOffset[resolvedFrame]; }
		else if (Animv2Def.BaseOffsets.ContainsKey(c.Name))
		{ BaseOffset = Animv2Def.BaseOffsets[c.Name]; }
		else
		{ BaseOffset = Vector2.zero; }

		// This runs again because the calls inside SetFrame and SetAnim used the previous
		// BaseOffset.
		ResetTransform();

		if (Track)
			Console.Log(resolvedFrame + ":" + transform.localPosition);
		RefreshDepth();
	}


	public void RefreshDepth()
	{
		Child.CalcCacheDepth();
	}
	public void SetAnim(string animation, float delay = 0)
	{

		ResetTransform();
		Child.SetAnim(animation, delay);
	}
	public void OverrideAnim(string Anim, float delay)
	{
		Child.OverrideAnim(Anim, delay);
		// The child's Reset zeroes its own rotation, so ResetTransform afterwards restores Euler.
		ResetTransform();
	}
	public void RemoveOverride(string anim)
	{
		Child.RemoveOverride(anim);
		ResetTransform();
	}
	public void SetSpeed(float f)
	{
		Child.SetSpeed(f);
	}
	public void SetFrame(string s)
	{
		Child.SetFrame(s);
		ResetTransform();
	}
	public void ResetFrameToDefault()
	{
		SetFrame(DefaultFrame);
	}

	
}
