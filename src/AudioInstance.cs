/*
 * Plays one AudioEntry on its own GameObject through an AudioSource that is added on first use.
 * Create adds the component and calls Init, which loads the clip and plays at once when Delay is
 * zero; otherwise Update counts LifeTime up to Delay and then plays. After playing, Update counts
 * down once the source has stopped and destroys self-destroying, non-looping instances. State
 * stops a second Play while one is playing.
 */
using UnityEngine;

public class AudioInstance : MonoBehaviour
{
	public AudioEntry Definition;
	public bool Log;
	
	private float LifeTime;

	public bool IsPlaying{get{return Source.isPlaying;}}
	public AudioClip Clip{get { return Source.clip; }  set{ Source.clip = value;}}
	private AudioSource _source;
	private AudioSource Source{
		get
		{
			if (!_source)
				CreateSource();
			return _source;
		}
	}
	

	public float Volume
	{ get { return Source.volume; } set { Source.volume = value * Definition.Volume * ((AudioLibrary.GetIsMutted(Definition.Type)) ? 0 : 1); } }
	public bool Mute { get { return Source.mute; } set { Source.mute = value; } }
	public AudioType Type{get{return Definition.Type;}}
	private float _Delay;
	public float Delay
	{
		get
		{
			// The larger of this instance's delay and the definition's delay is used.
			return (_Delay > Definition.Delay)? _Delay : Definition.Delay;
		}
		set
		{
			_Delay = value;
		}
	}
	public AudioState State {get;private set;}
	
	public static GameObject Create(AudioEntry e, bool log)
	{
		GameObject go = new GameObject("Audio for object "+ e.EventName);
		go.AddComponent<AudioInstance>().Init(e, log);
		return go;
	}
	public AudioInstance Init(AudioEntry entry, bool log)
	{
		Log = log;
		Definition = entry;
		Load();
		if(Delay == 0)
			Play ();
		return this;
	}
	public void Load()
	{
		
		Clip = AudioLibrary.LoadAudio(Definition.ResourcesPath);
		Volume = AudioLibrary.GetVolume(Definition.Type);
		Source.loop = Definition.Loop;
		Source.Stop();
	}

	void Start()
	{
		if (Delay == 0 && State == AudioState.Playing)
		{
			Play();
		}
	}
	private float TimeTillDestruction = -1;
	void Update()
	{
		if (LifeTime < Delay)
		{
			LifeTime += Time.deltaTime;
			if (LifeTime >= Delay)
			{
				Play();
			}
		}
		if (Log)
		{
			Console.Log(TimeTillDestruction +":" + Source.isPlaying +":"+ Definition.SelfDestory+":"+Definition.Loop);
		}
		
		// The countdown runs only after the source stops, so a 2 s clip plays for 2 s and then
		// waits 2 s more, or 5 s with no clip.
		if (TimeTillDestruction > 0 && !Source.isPlaying && Definition.SelfDestory && !Definition.Loop)
		{
			TimeTillDestruction -= Time.deltaTime;
			
			if (TimeTillDestruction <= 0)
			{
				Destroy(gameObject);
			}
		}
	}
	public void Play ()
	{
		if (State == AudioState.Playing)
		{
			if (Log)
				Console.Log("Called to play while already playing!");
			return;
		}
		if (Log)
		{
			Console.Log("Called Play at Play " + name);

		}
		
		State = AudioState.Playing;
		
		Source.Play ();
		
		if(Clip)
			TimeTillDestruction = Clip.length;
		else
			TimeTillDestruction =5;
	}
	void OnDestroy()
	{
		if (Log)
		{
			Console.Log("Destoryed Sound:" + gameObject.name);
		}
	}
	public void Stop ()
	{
		State = AudioState.Stopped;
		Source.Stop ();
	}
	public void Reload ()
	{
		Source.Stop ();
		Load ();
		if (Log)
		{
			Console.Log("Called Reload " + name);

		}
		// Playback resumes only when State says it was playing.
		if (State == AudioState.Playing)
		{
			Source.Play ();
		}
	}


	public enum AudioState
	{
		None = 0,
		Playing =1,
		Stopped =2
	}
	public void CreateSource()
	{
		if (_source)
			return;
		// _source is set before Reload, so the Source reads inside Load reuse it.
		_source = gameObject.AddComponent<AudioSource>();
		_source.playOnAwake = false;
		Reload();
	}
}
