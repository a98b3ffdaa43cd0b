using UnityEngine;

/// <summary>
/// Wraps a particle effect registered with the grid, with an optional lifetime that only advances
/// while the grid is not paused.
/// </summary>
public class SubscribeForPP : MonoBehaviour {
	/// <summary>
	/// -1 means no lifetime. Any other value destroys the object once that many unpaused seconds
	/// have passed.
	/// </summary>
	[HideInInspector]public float DieAfter = -1;
	float LifeTime;
	public bool IsPlaying;
	public int DebugSorting;
	int CSort;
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
		if(DieAfter != -1)
		{
			float delta = Time.deltaTime * ((Gridv2.Grid.IsPaused)?0:1);
			LifeTime += delta;

			if(LifeTime > DieAfter)
			{
				Object.Destroy(gameObject);
			}
		}

		// Editing DebugSorting in the inspector pushes the new order through as an internal
		// call.
		if(CSort != DebugSorting) SetOrder(DebugSorting, true);
	}

	public void SetOrder(int o, bool inter = false)
	{
		// Once the inspector value differs from the applied one, later outside SetOrder calls are
		// ignored and the manual order is kept.
		if(CSort != DebugSorting) overrided = true;
		if(overrided && !inter) return;

		CSort = o;
		DebugSorting = o;
		ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();

		foreach(ParticleSystem p in systems)
		{
			p.GetComponent<Renderer>().sortingOrder = o;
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
