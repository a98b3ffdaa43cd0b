/*
 * Plays a named curve set on this transform by advancing time in LateUpdate and sampling the
 * curves into local scale, and into local position when enabled. Play sets MaxTime from the curve
 * ends. Looping playback wraps, and other playback clamps at the end and then disables itself.
 * With ExternalTime, another caller drives time and Sample.
 */
using UnityEngine;

public class SimpleButtonAnimation : MonoBehaviour 
{
	public float time;
	public string HolderName;
	private SimpleButtonAnimLib.CurveHolder _Holder;
	/// <summary>
	/// Resolved once. An unknown name logs an error, pauses the editor and falls back to a new
	/// default CurveHolder.
	/// </summary>
	private SimpleButtonAnimLib.CurveHolder Holder
	{
		get
		{
			if(_Holder == null)
			{
				if(SimpleButtonAnimLib.Lookup.ContainsKey(HolderName))
				{
					_Holder = SimpleButtonAnimLib.Lookup[HolderName];
				}else{
					Debug.LogError("Unable to Load " + HolderName,this);
					Debug.Break();
					_Holder = new SimpleButtonAnimLib.CurveHolder();
				}
			}
			return _Holder;
		}
	}
	/// <summary>
	/// Play only raises this value, so a larger value set in the inspector is kept.
	/// </summary>
	public float MaxTime = 0;
	public float StartAtTime = 0;

	public bool IsLooping = false;
	public bool ExternalTime = false;

	public void Play()
	{
		
		this.enabled = true;
		// AnimationCurve keys are sorted by time, so the last key marks each curve's end.
		if(Holder.ScaleX.keys[Holder.ScaleX.keys.Length-1].time > MaxTime) MaxTime = Holder.ScaleX.keys[Holder.ScaleX.keys.Length-1].time;
		if(Holder.ScaleY.keys[Holder.ScaleY.keys.Length-1].time > MaxTime) MaxTime = Holder.ScaleY.keys[Holder.ScaleY.keys.Length-1].time;
		if(Holder.ScaleZ.keys[Holder.ScaleZ.keys.Length-1].time > MaxTime) MaxTime = Holder.ScaleZ.keys[Holder.ScaleZ.keys.Length-1].time;

		if(Holder.AnimatePosition)
		{
			if(Holder.PositionX.keys[Holder.PositionX.keys.Length -1].time > MaxTime) MaxTime = Holder.PositionX.keys[Holder.PositionX.keys.Length -1].time;
			if(Holder.PositionY.keys[Holder.PositionY.keys.Length -1].time > MaxTime) MaxTime = Holder.PositionY.keys[Holder.PositionY.keys.Length -1].time;
			if(Holder.PositionZ.keys[Holder.PositionZ.keys.Length -1].time > MaxTime) MaxTime = Holder.PositionZ.keys[Holder.PositionZ.keys.Length -1].time;
		}

		time = StartAtTime;

		// A start time past the end restarts from 0.
		if(StartAtTime > MaxTime) time = 0f;

	}

	public void Stop()
	{
		time = MaxTime;
		this.enabled = false;
	}

	void Start()
	{
		if(IsLooping)
		{
			Play();
		}
	}

	void LateUpdate()
	{
		if(!ExternalTime)
		{
			time += Time.deltaTime;
			if(time >= MaxTime)
			{
				if(IsLooping)
				{
					// Keeps the overshoot, e.g. MaxTime 1 and time 1.05 gives 0.05.
					time -= MaxTime;
				}else{
					// Clamping to exactly MaxTime is what makes the equality stop check below
					// succeed.
					time = MaxTime;
				}
			}
		}
		Sample();
		// Externally timed animations never stop themselves.
		if(!ExternalTime && time == MaxTime) Stop();
	}

	public void Sample()
	{
		Vector3 value = Vector3.zero;

		value.x = Holder.ScaleX.Evaluate(time);
		value.y = Holder.ScaleY.Evaluate(time);
		value.z = Holder.ScaleZ.Evaluate(time);

		this.transform.localScale = value;

		if(Holder.AnimatePosition)
		{
			value.x = Holder.PositionX.Evaluate(time);
			value.y = Holder.PositionY.Evaluate(time);
			value.z = Holder.PositionZ.Evaluate(time);
			this.transform.localPosition = value;
		}

	}
}
