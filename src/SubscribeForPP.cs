/*
 * Wraps a particle effect that registers with the grid, can expire after a lifetime, and plays,
 * pauses, stops and re-sorts all its child particle systems together. Init registers it, and
 * OnDestroy and Recycle deregister it.
 */
using UnityEngine;

public class SubscribeForPP : MonoBehaviour {
	[HideInInspector]public float DieAfter = -1;
	float LifeTime;
	public bool IsPlaying;
	public int DebugSorting;
	int AppliedSorting;
	bool overrided;
	public void Init()
	{
		Gridv2.Grid.RegisterParticleSystem(this);
	}
	
	public void OnDestroy()
	{
		Gridv2.Grid.DeregisterParticleSystem(this);
	}

	void Update()
	{
		// A DieAfter of -1 means no lifetime. Time accrues only while the grid is not paused.
		if(DieAfter != -1)
		{
			float delta = Time.deltaTime * ((Gridv2.Grid.IsPaused)?0:1);
			LifeTime += delta;

			if(LifeTime > DieAfter)
			{
				Object.Destroy(gameObject);
			}
		}

		if(AppliedSorting != DebugSorting) SetOrder(DebugSorting, true);
	}

	public void SetOrder(int order, bool isInternal = false)
	{
		// Once DebugSorting differs from the applied order, the object counts as overridden and
		// outside SetOrder calls are ignored from then on. Update pushes the DebugSorting value
		// through the internal path.
		if(AppliedSorting != DebugSorting) overrided = true;
		if(overrided && !isInternal) return;

		AppliedSorting = order;
		DebugSorting = order;
		ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();

		foreach(ParticleSystem p in systems)
		{
			p.GetComponent<Renderer>().sortingOrder = order;
		}
	}

	public void Pause()
	{
		IsPlaying = false;
		if(GetComponent<ParticleSystem>() != null)
			GetComponent<ParticleSystem>().Pause(true);
		
		ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
		
		foreach(ParticleSystem p in systems)
		{
			p.Pause(true);
		}
	}

	public void Stop()
	{
		IsPlaying = false;
		if(GetComponent<ParticleSystem>() != null)
			GetComponent<ParticleSystem>().enableEmission = false;
		
		ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
		
		foreach(ParticleSystem p in systems)
		{
			p.enableEmission = false;
		}
	}

	public void Play()
	{
		IsPlaying = true;
		if(GetComponent<ParticleSystem>() != null)
		{
			GetComponent<ParticleSystem>().Play(true);
			GetComponent<ParticleSystem>().enableEmission = true;
		}
		
		ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
		
		foreach(ParticleSystem p in systems)
		{
			p.Play(true);
			p.enableEmission = true;
		}
	}

	internal void Recycle ()
	{
		Gridv2.Grid.DeregisterParticleSystem(this);
		Object.Destroy(this.gameObject);
	}
}
