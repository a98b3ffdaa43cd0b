/*
 * Drives a Unity Animation component for one sprite layer, and sets the SpriteRenderer's sprite
 * and sorting order. SetAnim records a default clip in DefaultAnim. OverrideAnim plays a one-off
 * clip recorded in PlayingSpecific, and RemoveOverride restores the default by clearing state with
 * Reset and calling SetAnim again. The renderer reads its paired Runner's Base and Depth and calls
 * back into Runner.ResetFrameToDefault, so the two components must be wired together.
 */
using UnityEngine;
using MiniJSON;


public class Animv2Renderer : MonoBehaviour
{
	public Animv2Runner Runner;
	float currentDelay = 0;
	public string DebugFrame;
	public string DebugAnim;
	private float AnimDelay = 0;
	private string currentAnim = string.Empty;
	private Transform Root;
	private Transform CachedTransform;
	public bool SelfEnabled = true;

	public bool Debuged;

	private string PlayingSpecific= string.Empty;

	public string DefaultAnim;
	public float DefaultDelay = 0;


	public SpriteRenderer Sr;

	void Awake()
	{
		CachedTransform = transform;
	}
	public void OverrideAnim(string s, float delay)
	{
		if(DefaultAnim=="Tff")
		{
			Debug.LogError("bl");
			Debug.Break();
		}
		if (GetComponent<Animation>()[s] == null) return;
		// When an override is already active, the renderer is reset but DefaultAnim is kept, so
		// the frame returns to default before the new clip starts.
		if (PlayingSpecific != string.Empty) { string d = DefaultAnim; Reset(true); DefaultAnim = d; Runner.ResetFrameToDefault(); }
		DebugAnim = s;
	 	AnimDelay = delay;
		currentDelay =0;
		if(delay>0)
		{
		// A positive delay is counted from the end of the clip, e.g. delay 0.5 with a 1.2 s clip
		// gives 1.7.
		currentDelay = delay+GetComponent<Animation>()[s].length;
		}
		PlayingSpecific = s;
		GetComponent<Animation>().enabled = true;
		GetComponent<Animation>().Play(s);
	
	}
	public void RemoveOverride(string s)
	{
		PlayingSpecific = string.Empty;
		// Reset clears DefaultAnim, which lets the SetAnim call below take the saved default again.
		string d = DefaultAnim;
		Reset(true);
		Runner.ResetFrameToDefault();
		SetAnim(d,DefaultDelay);
	
	}
	void OnEnable()
	{
		GetComponent<Animation>().enabled = (DefaultAnim!=string.Empty);
		if(GetComponent<Animation>().enabled)
		{GetComponent<Animation>().Play(DefaultAnim);}
	}
	public void SetAnim(string s, float delay)
	{
		// Only the first call after a Reset takes effect, because Reset is what clears
		// DefaultAnim.
		if(DefaultAnim != string.Empty)
			return;
		// A null, empty or unknown clip name clears the default and disables the Animation
		// component.
		if (string.IsNullOrEmpty(s) || GetComponent<Animation>()[s] == null) { DefaultAnim = string.Empty; GetComponent<Animation>().enabled = false; return; }
		GetComponent<Animation>().enabled = true;
		DefaultAnim = s;
		// While an override plays, only DefaultAnim and DefaultDelay are recorded, and the clip
		// starts when RemoveOverride calls SetAnim again.
		if (PlayingSpecific == string.Empty)
		{
			if (Debuged) { Console.Log("Stop"); }
			GetComponent<Animation>().Stop();
			GetComponent<Animation>().Play(s);
			DebugAnim = s;
			currentAnim = s;
			currentDelay = 0;
			AnimDelay = delay;
			if (delay>0)
			{
				currentDelay = delay+GetComponent<Animation>()[s].length;

			}
		}
		if (Debuged) { Console.Log(GetComponent<Animation>().IsPlaying(DefaultAnim)); }

		DefaultDelay = delay;
	}
	void Start()
	{
		if (!Root)
		{
			Root = transform.root;	
		}
	}
	public void SetSpeed(float speed)
	{
		// Applies only to currentAnim, which only SetAnim sets, so an override clip's speed is
		// unchanged.
		if (GetComponent<Animation>()[currentAnim] == null) return;
		GetComponent<Animation>()[currentAnim].speed = speed;
	}
	public bool Isequal(Vector3 o, Vector3 t)
	{
		return o.x == t.x && o.y == t.y;
	}
	public void Reset(bool frompool)
	{
		Root = null;
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;
		transform.localEulerAngles = Vector3.zero;
		Sr.enabled = true;
		Sr.sortingLayerName = ParticleCatalog.SortingIds[2];
		Sr.transform.localPosition = Vector3.zero;
		DebugAnim = string.Empty;
		DefaultAnim = string.Empty;
		// Only a pool reset clears the delays and stops playback; otherwise only the transform,
		// renderer and names are restored.
		if (frompool)
		{
			AnimDelay= 0;
			currentDelay=0;
			if (Debuged) { Console.Log("Stop"); }
			GetComponent<Animation>().Stop();
		}

	}
	public void CalcCacheDepth()
	{
		if (!Root)
		{
			Root = CachedTransform.root;
		}
		Vector3 pos = Root.position;
		if (Runner.Base._Block != null)
		{
			if (Runner.Base._Block.State == BlockState.Falling)
				pos.y -= 1;
		}
		// A LockSorting of -1 counts as 0.
		float depth = ((Runner.Base.LockSorting != -1) ? Runner.Base.LockSorting : 0) + Runner.Depth;
		// Higher and further-right objects draw behind: depth 2 at (3, 4) gives -(2 + 92 + 15) =
		// -109, and a falling block's y is lowered by 1, raising the order by 23.
		float order = -(depth + (pos.y * 23) + (pos.x * 5));
		if (Sr.sortingOrder != (int)order)
			Sr.sortingOrder = (int)order;
	}
	public void SetFrame(string s)
	{
		DebugFrame = s;
		// While AnimationLoader reports that the "Game" set needs recaching, the sprite is left
		// unchanged.
		if (AnimationLoader.NeedToRecache(new string[] {"Game"}))
			return;

		if (Runner.Base.Track)
			Console.Log(s);
		s = Runner.Base.ParseTunnel(s);
		if (Runner.Base.Track)
			Console.Log(s);
		// An empty resolved name hides the renderer.
		if (s == string.Empty)
		{
			Sr.sprite = null;
			Sr.enabled = false;
			return;
		}

		if (!Sr.enabled)
			Sr.enabled = true;


		if (AnimationLoader.Sprites.ContainsKey(s))
		{
			Sr.sprite = AnimationLoader.Sprites[s];
		}
		else
		{
			// An unknown name clears the sprite but leaves the renderer enabled.
			Console.Log("Unknown Sprite:" + s, this);
			Sr.sprite = null;
		}
	}
}
