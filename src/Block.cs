/*
 * Drives one grid piece: its colour type, lives, multiplier, decoration and a small state machine.
 * Callers request a state with SetState, which only records nextState and sets IsDirty. Update
 * later applies the request in RunInternalStateTransition, which keeps Spawner.Fallers, the
 * control trail and the decoration in step. Destruction happens at once, after a delay in
 * AnimatingDeath, or along a curved path in MoveToPositionOnDeath, before the final Destoryed
 * state hands the object to OPManager. Reset returns the fields to their starting values, and
 * LoadFromSerialized builds on it to restore a saved block.
 */
using System;
using System.Collections.Generic;
using Gridv2;
using UnityEngine;

public enum BlockState
{
	None,
	Falling,
	UserControlled,
	AtRest,
	/// <summary>
	/// Clean this object up
	/// </summary>
	Destoryed,
	/// <summary>
	/// Move this to another object
	/// </summary>
	MoveToPositionOnDeath,
	AnimatingDeath,
}

public class Block : MonoBehaviour, IColor
{
	/// <summary>
	/// Display name per type; Rainbow is listed as "White", and GridBlocker has no entry.
	/// </summary>
	public static Dictionary<BlockType, string> TypeToName = new Dictionary<BlockType, string>()
	{
		{ BlockType.Black, "Black" },
		{ BlockType.BaseNone, "None" },
		{ BlockType.Blue, "Blue" },
		{ BlockType.Cyan, "Cyan" },
		{ BlockType.Green, "Green" },
		{ BlockType.Orange, "Orange" },
		{ BlockType.Pink, "Pink" },
		{ BlockType.Rainbow, "White" },
		{ BlockType.Red, "Red" },
		{ BlockType.Yellow, "Yellow" },
	};
	/// <summary>
	/// Tint per type, read through the indexer by LoadFromSerialized and OverrideType, so a type
	/// absent here throws KeyNotFoundException there.
	/// </summary>
	public static Dictionary<BlockType, Color32> TypeToColor = new Dictionary<BlockType, Color32>()
	{
		{ BlockType.Black, Color.white },
		{ BlockType.GridBlocker, Color.white },
		{ BlockType.BaseNone, Color.white },
		{ BlockType.Blue, new Color(0.067f, 0.416f, 0.91f) },
		{ BlockType.Cyan, new Color(0.117f, 0.988f, 0.984f) },
		{ BlockType.Green, new Color(0.184f, 0.914f, 0f) },
		{ BlockType.Orange, new Color(1f, 0.565f, 0f) },
		{ BlockType.Pink, new Color(0.976f, 0.384f, 0.953f) },
		{ BlockType.Rainbow, new Color(0.7176f, 0.0824f, 0.8549f) },
		{ BlockType.Red, new Color(0.984f, 0.167f, 0.167f) },
		{ BlockType.Yellow, new Color(1f, 1f, 0f) },
	};

	/// <summary>
	/// Requested state, written by SetState and exposed through State; it can run ahead of state
	/// until Update applies it.
	/// </summary>
	private BlockState nextState = BlockState.Falling;
	/// <summary>
	/// State actually applied; Update's depth refresh, landing check and early returns read this
	/// field, not State.
	/// </summary>
	private BlockState state = BlockState.UserControlled;
	/// <summary>
	/// Set by SetState so that Update runs RunInternalStateTransition; cleared there.
	/// </summary>
	private bool IsDirty;
	private Decoration _Decoration;
	public Animv2Base anim;

	/// <summary>
	/// Seconds left frozen; Freeze sets it, Update counts it down, and IsFrozen is true while it is
	/// above zero.
	/// </summary>
	private float FreezeTime = 0;
	private bool DestroyedBySpecial;

	/// <summary>
	/// Armed by SetMult when the multiplier changes; Update uses them to start the idle jelly
	/// animation and fire a one-off particle, with timer and delayTimer as their clocks.
	/// </summary>
	private bool donutIdle = false;
	private bool donutParticle = false;
	private bool specialChange = false;

	private float timer;
	private float delayTimer;

	/// <summary>
	/// Curve control points for the death path: the block's position at MarkForDestroy followed by
	/// the given lerp points; a non-empty list turns a Destoryed request into
	/// MoveToPositionOnDeath.
	/// </summary>
	private List<Vector3> DeathPositions = new List<Vector3>();
	/// <summary>
	/// Time left on the path, with TotalDeathTime as its full length; their ratio is the curve
	/// parameter, running from 1 down to 0.
	/// </summary>
	private float DeathPosTime = 0;
	private float TotalDeathTime;

	public Color32 _BaseColor = new Color32(255, 255, 255, 255);

	/// <summary>
	/// Particle objects keyed by id; SetParticle replaces an entry and destroys the old object, and
	/// RemoveDefaultParticles destroys them all.
	/// </summary>
	private Dictionary<string, GameObject> ParticleLookup = new Dictionary<string, GameObject>();
	public bool RunBounceAnim = true;

	public ScoreType scoreType = ScoreType.IndividualPlus;

	public ParticleSystem Trail;

	public Decoration Decoration
	{
		get
		{
			return _Decoration;
		}
	}

	public BlockType Type;

	public bool IsBlocker { get { return Type == BlockType.GridBlocker; } }
	public BlockState DebugState;

	public bool IsFrozen
	{
		get
		{
			return FreezeTime > 0;
		}
	}

	public Color32 BaseColor
	{
		get
		{
			return _BaseColor;
		}
		set
		{
			_BaseColor = value;
		}
	}

	/// <summary>
	/// Returns the pending state, so a value just passed to SetState reads back at once, before
	/// Update applies it.
	/// </summary>
	public BlockState State
	{
		get
		{
			return nextState;
		}
	}

	public float fallingVelocity;

	public int Pos_X;
	public int Pos_Y;

	public bool isSlammed;

	public bool isJelly;

	public int _Lives = 1;
	/// <summary>
	/// Lives count whose layer children still exist on anim; SetLives and SpendLife remove the
	/// layers between it and Lives, then catch it up.
	/// </summary>
	private int CachedLives;
	public int Lives
	{
		// A block listed in Grid.ReleasedBlocks reports zero lives whatever _Lives holds.
		get
		{
			return Gridv2.Grid.ReleasedBlocks.Contains(this) ? 0 : _Lives;
		}
		private set
		{
			_Lives = value;
		}
	}

	public float DeathTime = 0;

	public bool Disposed;

	public float Multiplier
	{
		get
		{
			return _mult;
		}
	}

	public float fallDelay;

	public bool ControlledBySucker;

	public bool needsSpecialParticle = false;
	public float chocOffset = 0.3577151f;
	public float crackerOffset = 0.342852f;
	public float gooOffset = 0.3420498f;
	public Vector3 UpVectorFromDeathLerp;

	public bool DestroyedByEvent = false;

	private const float BlockGravity = 3.4f;

	public bool IsObjective = false;

	public int SpriteVariationID = -1;

	public bool IsFriend;

	public bool IsFlicker;

	public bool HasDecoration { get { return _Decoration != null; } }

	public bool IsBomb { get { return _Decoration != null && _Decoration is Decoration_BirthdayBlaster; } }
	/// <summary>
	/// Only an undecorated Black block is a rock; SetMult also makes a block Black, so a multiplied
	/// block without a decoration counts as a rock.
	/// </summary>
	public bool IsRock { get { return _Decoration == null && Type == BlockType.Black; } }

	internal void LoadFromSerialized(BlockSerialized bs)
	{
		Reset();

		Type = (BlockType)bs.Type;
		BaseColor = TypeToColor[Type];
		// Type and colour are set before SetMult, so a multiplier other than 1 then switches Type
		// to Black while BaseColor keeps the saved type's colour; SetLives runs after Reset left
		// CachedLives at 1, so no layers are removed.
		SetMult(bs.Mult);
		SetLives(bs.Lives);
	}

	public void Hide()
	{
		anim.gameObject.SetActive(false);
	}

	public void CheckForSpecialState(bool spawn)
	{
		switch (Type)
		{
			case BlockType.Rainbow:
				break;
			// A Black block gets the HeavyRock animation unless it carries a decoration, though at
			// spawn it gets it regardless; other types are left unchanged.
			case BlockType.Black:
				if (_Decoration == null || spawn) 
				{
					anim.SetState("HeavyRock", BlockType.Black);
				}
				break;

		}
	}

	public void SetState(BlockState state)
	{
		// Grid blockers accept only destruction; any other request is dropped without marking the
		// block dirty.
		if (IsBlocker)
		{
			if (state != BlockState.Destoryed)
			{
				return;
			}
		}
		// A plain rock (multiplier 1) refuses to start falling unless it is still under user
		// control, so it stays put once placed.
		if (IsRock)
		{
			if (Multiplier == 1)
			{
				if(state == BlockState.Falling)
				{
					if (State != BlockState.UserControlled)
					{
						return;
					}
				}
			}
		}
		// Each fall starts from rest; UpdateFall builds speed from zero.
		if (state == BlockState.Falling)
		{
			this.fallingVelocity = 0;
		}

		// With a death path recorded, destruction is deferred: the block first flies the path in
		// Update, which requests Destoryed again after clearing the list.
		if (state == BlockState.Destoryed)
		{
			if (DeathPositions.Count != 0)
			{
				state = BlockState.MoveToPositionOnDeath;
				GetComponent<Collider>().enabled = false;
			}
		}

		// Only recorded here; Update applies it through RunInternalStateTransition.
		nextState = state;
		DebugState = nextState;
		IsDirty = true;
	}

	public void SetParticle(GameObject go, string Id)
	{
		if (ParticleLookup.ContainsKey(Id))
		{
			// The check skips objects Unity has already destroyed; passing null for go destroys
			// the old object and leaves the slot empty.
			if (ParticleLookup[Id])
			{
				UnityEngine.Object.Destroy(ParticleLookup[Id]);
			}
			ParticleLookup[Id] = go;
		}
		else
		{
			ParticleLookup.Add(Id, go);
		}
	}

	public int layerSet; 
	public void AttachDecoration(Decoration d = null, bool special = true)
	{
		// The previous decoration is destroyed when special is true and only removed otherwise;
		// passing null for d just detaches it.
		if (_Decoration != null)
		{
			if (special)
			{
				_Decoration.InvokeDestory();
			}
			else
			{
				_Decoration.InvokeRemove();
			}
		}

		_Decoration = d;

		if (d != null)
		{
			// Non-special decorations also set the block's animation to the decoration's Name;
			// specials leave the animation to the caller, as AddSpecial does.
			if (special == false)
			{
				this.SetAnimationState(_Decoration.Name);
			}
			_Decoration.InvokeAttach(this);
		}
	}

	void LateUpdate()
	{
		if (Decoration != null)
		{
			Decoration.InvokeLateUpdate();
		}
	}

	public void OnMatch(BlockType MatchColor)
	{
		if (_Decoration != null)
		{
			_Decoration.InvokeMatch(MatchColor);
		}
	}


	public void MarkForDestroy(float Delay)
	{
		this.MarkForDestroy(Delay, new List<Vector3>(), 0, true);
	}
	public void OverrideType(BlockType t)
	{
		Type = t;
		BaseColor = TypeToColor[t];
	}
	public void MarkForDestroy(float Delay, List<Vector3> Lerps, float DeathTimed, bool PlayParticles = true)
	{
		// Keeps the earliest death time when several destroy requests arrive.
		if (DeathTime > Delay)
		{
			DeathTime = Delay;
		}

		// The path is stored before the Disposed check, so a later call on a disposed block still
		// appends points. Example: one lerp point gives a two-point path from the current position
		// to that point.
		if (Lerps.Count > 0) 
		{
			DeathPositions.Add(this.transform.position);
			DeathPositions.AddRange(Lerps);
			DeathPosTime = TotalDeathTime = DeathTimed;
		}

		if (Disposed)
		{
			return;
		}
		// Rocks leave Spawner.InkyList as soon as they are marked.
		if(IsRock)
		{
			Spawner.InkyList.Remove(this);
		}
		// A positive delay defers the Destoryed request: Update counts DeathTime down in
		// AnimatingDeath, then plays particles and destroys. Otherwise destruction is requested
		// now, becoming MoveToPositionOnDeath if a path was stored above.
		if (Delay > 0 || Delay > DeathTime)
		{
			SetState(BlockState.AnimatingDeath);

			DeathTime = Delay;
			if (_Decoration != null)
			{
				_Decoration.InvokeDestory();
			}
		}
		else
		{
			if (PlayParticles)
			{
				CreateParticles();
			}
			if (_Decoration != null)
			{
				_Decoration.InvokeDestory();
			}
			if (_Decoration != null)
			{
				_Decoration.InvokeAnimDestory();
			}

			this.SetState(BlockState.Destoryed);
		}

		// Collider off and Disposed set after both branches, so repeat calls return early at the
		// Disposed check.
		GetComponent<Collider>().enabled = false;

		Disposed = true;

		if (Spawner.Instance.Spawned.Contains(this.gameObject))
		{
			Spawner.Instance.Spawned.Remove(this.gameObject);
		}
	}

	public bool IsGlowing
	{
		get
		{
			return _IsGlowing;
		}
	}

	private bool _IsGlowing;

	public void SetGlowState(bool glow)
	{
		// Four cases: remove an existing glow, create the MatchMe particle under this block,
		// restart an existing one by toggling it off and on, or do nothing when it neither glows
		// nor is asked to.
		bool hasGlower = ParticleLookup.ContainsKey("Glower") && ParticleLookup["Glower"] != null;

		if (hasGlower && !glow)
		{
			this.SetParticle(null, "Glower");
		} else if (!hasGlower && glow)
		{
			var matchme = MuckBuddieParticles.GetParticle("MatchMe", this, this.transform.position);
			matchme.transform.parent = this.transform;
			this.SetParticle(matchme, "Glower");
			
		} else if (hasGlower && glow)
		{
			var prev = ParticleLookup["Glower"];
			prev.SetActive(false);
			prev.SetActive(true);
		}

		_IsGlowing = glow;
	}

	public void SetLives(int lives)
	{
		Lives = lives;

		if (CachedLives != Lives)
		{
			// Removes the layer children above the new count. Example: CachedLives 4 and new Lives
			// 2 give lostLives 2, so Layer3 and then Layer4 are removed.
			if (CachedLives > 1)
			{
				int lostLives = (CachedLives - Lives);

				int layersLeft = (lostLives - 1);

				for (; layersLeft >= 0; layersLeft--)
				{
					anim.RemoveChild("Layer" + (CachedLives - layersLeft));
				}
			}
		}

		CachedLives = Lives;

	}

	public void DecrementLife(int amount = 1)
	{
		for (; amount > 0; amount--)
		{
            // For a rock, each lost life calls IncrementMarshmallowAmount once for every count
            // from Lives down to 1. Example: Lives 3 and amount 1 call it with 3, 2 and 1, then
            // Lives becomes 2. CachedLives is left behind so SpendLife can strip the layers.
            if (IsRock)
            {
				for (int live = Lives; live >= 1; live--)
				{
					Gridv2.Grid.CurrentVars.IncrementMarshmallowAmount(live);
				}
			}
			Lives--;
		}
	}

	public void SpendLife(float delay, bool addIndividualScore = true)
	{
		// layer ends as the lowest removed layer number, or the cached count when nothing changed;
		// MarshmallowParticle picks its effect from it.
		int layer = CachedLives;

		if (CachedLives != Lives)
		{
			if (CachedLives > 1)
			{
				Console.Log(CachedLives + ":" + Lives);
				int lostLives = (CachedLives - Lives);

				// Example: 4 cached and 3 left give layersLeft 0, so layer is 4 and only Layer4 is
				// removed.
				int layersLeft = (lostLives - 1);

				// currently 4 layer
				// game give 3
				// get the layer to destroy
				layer = CachedLives - layersLeft;
				for (; layersLeft >= 0; layersLeft--)
				{
					Console.Log("Removing Layer" + (CachedLives - layersLeft));
					anim.RemoveChild("Layer" + (CachedLives - layersLeft));
				}
			}

			CachedLives = Lives;
		}


		int lastCachedLives = CachedLives - 1;
		if (this.IsRock) 
		{
			// A rock not held by the sucker bursts as a pink donut at multiplier 2 or a chocolate
			// one at other multipliers, or plays the layer effect when plain, and always scores
			// Blobs; a sucked rock only plays InkyExplode and scores nothing.
			if (!this.ControlledBySucker)
			{
				if (_mult != 1)
				{
					if (_mult == 2)
					{
						TimedObject.Create(2, MuckBuddieParticles.GetParticle("DonutExplodePink", this, this.transform.position));
					}
					else
					{
						TimedObject.Create(2, MuckBuddieParticles.GetParticle("DonutExplodeChoc", this, this.transform.position));
					}
					AudioLibrary.CreateAudio("DonutExplode");
				}
				else
				{
					MarshmallowParticle(layer);
				}
				Spawner.AddScore(ScoreType.Blobs, this.transform.position, delay, this._BaseColor, true, new float[] { Multiplier });
			}
			else
			{
				TimedObject.Create(2, MuckBuddieParticles.GetParticle("InkyExplode", this, this.transform.position));
			}
			
		} 
		else
		{
			// Non-rocks: breaking the last cage restores the default animation and scores Cages, a
			// block with more lives scores Cages, and a plain block scores its own scoreType only
			// when addIndividualScore is true.
			if (Lives <= 1 && anim.DebugState == "Cage")
			{
				anim.HardReset();
				anim.SetState("Default", Type);
				TimedObject.Create(2, MuckBuddieParticles.GetParticle("DestroyCageLayer", this, this.transform.position));
				AudioLibrary.CreateAudio(Spawner.jarSounds[UnityEngine.Random.Range(0, Spawner.jarSounds.Count)]);
				Spawner.AddScore(ScoreType.Cages, this.transform.position, delay, this._BaseColor, true, new float[] { Multiplier });
			}
			else if (Lives > 1)
			{
				Spawner.AddScore(ScoreType.Cages, this.transform.position, delay, this._BaseColor, true, new float[] { Multiplier });
			}
			else if(addIndividualScore)
			{
				// If it's a bomb or special we don't want to add score
				Spawner.AddScore(scoreType, this.transform.position, delay, this._BaseColor, true, new float[] { Multiplier });
			}
		}
	}

	/// <summary>
	/// Layers 2, 3 and 4 map to chocolate, graham and goo; higher layers repeat by layer % 3.
	/// Example: 5 gives chocolate, 7 gives goo.
	/// </summary>
	private void MarshmallowParticle(int layer)
    {
		Console.Log(layer);
		if (layer < 5)
        {
			// Below layer 5, a block with no lives left plays the rock-destroy effect instead of a
			// layer effect; layers 5 and up ignore Lives.
			if (Lives == 0)
			{
				TimedObject.Create(2, MuckBuddieParticles.GetParticle("DestoryRock", this, this.transform.position));
				AudioLibrary.CreateAudio(Spawner.marshmallowSounds[UnityEngine.Random.Range(0, Spawner.marshmallowSounds.Count)]);
			} 
			else if (layer == 2)
			{
				TimedObject.Create(2, MuckBuddieParticles.GetParticle("MarshChoc", this, this.transform.position));
				AudioLibrary.CreateAudio("MarshChocExplode");
			}
			else if (layer == 3)
			{
				TimedObject.Create(2, MuckBuddieParticles.GetParticle("MarshGraham", this, this.transform.position));
				AudioLibrary.CreateAudio("MarshGrahamExplode");
			} 
			else if (layer == 4)
			{
				TimedObject.Create(2, MuckBuddieParticles.GetParticle("MarshGoo", this, this.transform.position));
				AudioLibrary.CreateAudio("MarshGooExplode");
			}
			else
			{
				Console.Log("Didn't take into account layer " + layer);
            }
		}
		else
		{
			// Example: 6 % 3 is 0, so layer 6 gives graham.
			if (layer % 3 == 2)
			{
				TimedObject.Create(2, MuckBuddieParticles.GetParticle("MarshChoc", this, this.transform.position));
				AudioLibrary.CreateAudio("MarshChocExplode");
			}
			else if (layer % 3 == 0)
			{
				TimedObject.Create(2, MuckBuddieParticles.GetParticle("MarshGraham", this, this.transform.position));
				AudioLibrary.CreateAudio("MarshGrahamExplode");
			}
			else if (layer % 3 == 1)
			{
				TimedObject.Create(2, MuckBuddieParticles.GetParticle("MarshGoo", this, this.transform.position));
				AudioLibrary.CreateAudio("MarshGooExplode");
			}
			else
			{
				Console.Log("Didn't take into account layer " + layer);
			}
		}
    }
	private void CreateParticles()
	{
		// Only the Black branch does anything: an undecorated Black block plays a random
		// marshmallow sound. The second test matches any type whose flag bits all lie within
		// Rainbow's.
		if (IsBlocker)
			return;

		if (DestroyedBySpecial)
			return;

		if (this.Type == BlockType.Rainbow)
		{
			
		}
		else if ((Type & BlockType.Rainbow) == Type)
		{

		}
		else if (Type == BlockType.Black)
		{
			if (this._Decoration == null)
			{
				AudioLibrary.CreateAudio(Spawner.marshmallowSounds[UnityEngine.Random.Range(0, Spawner.marshmallowSounds.Count)]);
			}
		}
	}

	public void ImmediateDestory(bool dodecoration = false)
	{
		// No delay or path here: the decoration is destroyed or removed per dodecoration, the
		// Destoryed request is recorded, and the grid removes the block right away.
		if (_Decoration != null)
		{
			if (dodecoration)
			{
				_Decoration.InvokeDestory();
			}
			else
			{
				_Decoration.InvokeRemove();
			}
		}

		_Decoration = null;


		this.SetState(BlockState.Destoryed);
		GetComponent<Collider>().enabled = false;

		Disposed = true;

		Gridv2.Grid.DestroyBlockImmediate(this);

	}

	/// <summary>
	/// Evaluates the Bézier curve on these control points by repeated linear interpolation,
	/// dropping one point per level until one remains, so it needs at least two points. r of 1
	/// returns the first point and 0 the last. Example: A, B, C with r 0.5 give A/4 + B/2 + C/4.
	/// </summary>
	Vector3 DoRecursiveArc(float r, List<Vector3> points)
	{
		List<Vector3> lerped = new List<Vector3>();
		for (int i = 1; i < points.Count; i++)
		{
			var point = Vector3.Lerp(points[i], points[i - 1], r);

			lerped.Add(point);
		}

		if (lerped.Count == 1)
		{
			return lerped[0];
		}

		return DoRecursiveArc(r, lerped);
	}


	void Update()
	{
		if (FreezeTime > 0)
		{
			FreezeTime -= Time.deltaTime;
		}

		// Multiplied blocks: once the child animation has been stopped for more than half a second
		// the idle jelly animation starts (multiplier 3 plays JellyGoodnessIdle2), and a BDBlaster
		// particle fires once after 0.25 seconds.
		if (Multiplier != 1)
		{
			if(donutIdle)
			{
				var anim = transform.GetChild(0).GetComponent<Animation>();
				if (!anim.isPlaying)
				{
					timer += Time.deltaTime;
				}

				if (timer > 0.5f)
				{
					donutIdle = false;
					SetAnimationState("JellyGoodnessIdle" + (Multiplier - 1));
				}
			}

			if (donutParticle)
			{
				if (delayTimer <= 0.25f)
				{
					delayTimer += Time.deltaTime;
				}

				if (delayTimer >= 0.25f)
				{
					donutParticle = false;
					TimedObject.Create(3, MuckBuddieParticles.GetParticle("BDBlaster", Color.white, this.transform.localPosition, -1));
				}
			}			
		}


		// These checks read State, the pending value, so they start on the same frame SetState is
		// called.
		if (State == BlockState.MoveToPositionOnDeath)
		{
			if (DeathPosTime > 0)
			{
				DeathPosTime -= Time.deltaTime;

				// The list is cleared first so the following Destoryed request is not turned back
				// into MoveToPositionOnDeath.
				if (DeathPosTime <= 0)
				{
					DeathPositions.Clear();
					SetState(BlockState.Destoryed);
					if (_Decoration != null)
					{
						_Decoration.InvokeAnimDestory();
						_Decoration = null;
					}
				}
				else
				{
					var prev = this.transform.position;

					// The parameter falls from 1 to 0 as time runs out, moving the block from
					// where it was marked to the last lerp point; this frame's displacement is
					// kept in UpVectorFromDeathLerp.
					this.transform.position = DoRecursiveArc(DeathPosTime / TotalDeathTime, DeathPositions);

					UpVectorFromDeathLerp = this.transform.position - prev;
				}
			}
		}

		if (State == BlockState.AnimatingDeath)
		{
			DeathTime -= Time.deltaTime;

			if (DeathTime <= 0)
			{
				CreateParticles();
				if (_Decoration != null)
				{
					_Decoration.InvokeAnimDestory();
					_Decoration = null;
				}
				this.SetState(BlockState.Destoryed);
			}
		}

		if (state == BlockState.Falling || state == BlockState.UserControlled)
		{
			anim.RefreshDepth();
		}

		if (ParticleLookup.ContainsKey("Idle"))
		{
			if (IsSpecial)
			{
				var body = anim.GetChild("Body");

				if(body)
				{
					ParticleLookup["Idle"].GetComponent<SubscribeForPP>().SetOrder(body.Child.Sr.sortingOrder - 15, false);
				}
			}
		}

		// Landing: a block below y 0 that isn't at rest is snapped to the floor and handed to the
		// grid. A user-controlled piece lands at the spawner's newX rather than its own x, and if
		// it was the spawner's current piece the next one is spawned.
		if (this.transform.position.y < 0)
		{
            if (state != BlockState.AtRest)
            {
				if (!Disposed)
				{
					float x;
					if (state == BlockState.UserControlled)
					{
						x = Spawner.Instance.newX;
					}
					else
					{
						x = this.transform.position.x;
					}
					this.transform.position = new Vector3(x, 0, 0);

					Gridv2.Grid.AddBlock(this);
					
					this.fallingVelocity = 0;
					// Disposed is read again after Grid.AddBlock before the slam animation plays.
					if (!Disposed)
					{
						anim.Override("Slam", false);
					}

					if (Spawner.Instance.Current == this)
					{
						Spawner.SpawnNew();
						Spawner.Instance.Current = null;
					}

					if (isSlammed)
					{
						AudioLibrary.CreateAudio(Spawner.slamSounds[UnityEngine.Random.Range(0, Spawner.slamSounds.Count)]);
						TimedObject.Create(4, MuckBuddieParticles.GetParticle("WattImpact", this, this.transform.localPosition));
						isSlammed = false;
					}
				}

			}
		}



		// Idle blockers, and rocks that are neither dirty, controlled nor dying, stop here,
		// skipping the decoration update and the transition.
		if (IsBlocker)
		{
			if (IsDirty == false)
			{
				return;
			}
		}

		if (IsRock)
		{
			if (IsDirty == false)
			{
				if (state != BlockState.UserControlled && state != BlockState.AnimatingDeath && state != BlockState.MoveToPositionOnDeath)
				{
					return;
				}
			}
		}




		if (_Decoration != null)
		{
			_Decoration.InvokeUpdate();
		}

		if (this.IsDirty)
		{
			this.RunInternalStateTransition();
		}
    }

	public void UpdateFall()
	{
		// fallDelay is used up before gravity applies; both clocks stop while the grid is paused
		// after a player tap.
		if (fallDelay > 0)
		{
			fallDelay -= Time.deltaTime * ((Gridv2.Grid.IsPaused && Spawner.PlayerTapped) ? 0 : 1);
		}
		else
		{
			// Speed grows by 3.4 each second, so a 0.1 second frame adds 0.34. If State reads
			// AtRest after CollisionCheck, the speed resets to zero.
			fallingVelocity += Time.deltaTime * BlockGravity * ((Gridv2.Grid.IsPaused && Spawner.PlayerTapped) ? 0 : 1);

			Spawner.CollisionCheck(fallingVelocity, this.gameObject);

			if (State == BlockState.AtRest)
			{
				fallingVelocity = 0;
			}
		}
	}
	private void RunInternalStateTransition()
	{
		IsDirty = false;

		// Nothing to do when the request equals the applied state; the dirty flag is still
		// cleared.
		if (nextState == state)
		{
			return;
		}



		// Any state other than UserControlled detaches the trail's holder and passes it to
		// TimedObject.Create with 2 seconds; entering UserControlled creates a trail if there is
		// none, emitting only once SetAnimationState picks FallControl.
		if (nextState != BlockState.UserControlled)
		{
			if (Trail)
			{
				Trail.transform.parent.parent = null;
				TimedObject.Create(2, Trail.transform.parent.gameObject);
			}
		}
		else if (nextState == BlockState.UserControlled)
		{
			if (!Trail)
			{
				Trail = MuckBuddieParticles.GetParticle("Trail", this, this.transform.position).GetComponentInChildren<ParticleSystem>();
				Trail.enableEmission = false;
				Trail.gameObject.SetActive(false);
				Trail.transform.root.parent = this.transform;
				Trail.transform.localPosition = Vector3.zero;
				Trail.Clear();
				Trail.gameObject.SetActive(true);
			}
		}



		// Leaving Falling drops the block from Spawner.Fallers and entering Falling adds it, so
		// membership here follows the Falling state.
		if (state == BlockState.Falling)
		{
			Spawner.Fallers.Remove(this);
		}

		switch (nextState)
		{
			case BlockState.Falling:
				SetAnimationState("Falling");

				Spawner.Fallers.Add(this);
			
				break;
			case BlockState.AtRest:
				if(anim)
				{
					anim.RefreshDepth();
				}
				
				break;
			case BlockState.UserControlled:
				break;
			// DestroyImmediate clears the decoration, so the state-change notice below is skipped
			// for destroyed blocks.
			case BlockState.Destoryed:
				DestroyImmediate();
				break;
		}

		state = nextState;

		if (_Decoration != null)
		{
			_Decoration.InvokeStateChange(state);
		}
	}

	/// <summary>
	/// Final teardown: removes the decoration, destroys every tracked particle, leaves
	/// Spawner.Fallers and hands the GameObject to OPManager.Destory.
	/// </summary>
	internal void DestroyImmediate()
	{
		if (_Decoration != null)
		{
			_Decoration.InvokeRemove();
		}

		Disposed = true;
		_Decoration = null;
		
		RemoveDefaultParticles();

		Spawner.Fallers.Remove(this);

		OPManager.Destory(this.gameObject);
	}

	private void RemoveDefaultParticles()
	{
		foreach (var kp in ParticleLookup)
		{
			UnityEngine.Object.Destroy(kp.Value);
		}
		ParticleLookup.Clear();
	}

	public void Freeze(float Time)
	{
		FreezeTime = Time;
	}

	public void Reset()
	{
		// Particles are cleared before SetGlowState(false), so that call finds no glow and only
		// clears the flag.
		RemoveDefaultParticles();
		SetGlowState(false);
		scoreType = ScoreType.IndividualPlus;
		ControlledBySucker = false;
		DestroyedByEvent = false;
		// SetMult(1) plays the Waiting animation if the block was multiplied; anim is hard reset
		// just after.
		SetMult(1);
		donutIdle = false;
		donutParticle = false;
		timer = 0;
		delayTimer = 0;
		RunBounceAnim = true;
		DestroyedBySpecial = false;
		this.anim.gameObject.SetActive(true);
		this.anim.HardReset();
		this.anim.DefaultAnim = null;
		this.anim.DebugAnim = null;
		DeathTime = 0;
		DeathPosTime = 0;
		DeathPositions.Clear();
		// Lives and CachedLives are set directly, bypassing SetLives, so no layer children are
		// removed here.
		Lives = 1;
		SpriteVariationID = -1;
		CachedLives = 1;
		FreezeTime = 0;
		// Type goes first, so a block that was a blocker takes the request; setting None first
		// makes the UserControlled request count as a real transition.
		Type = BlockType.None;
		state = BlockState.None;
		this.SetState(BlockState.UserControlled);
		this.fallingVelocity = 0;
		Pos_X = -1;
		Pos_Y = -1;
		Disposed = false;
		IsSpecial = false;
		_Decoration = null;
		isSlammed = false;
		IsFlicker = false;
		GetComponent<Collider>().enabled = true;

		DeathPosTime = 0;
		TotalDeathTime = 0;
		DeathPositions.Clear();
	}

	private float _mult = 1;
	public void SetMult(float value)
	{

		var prev = this.Multiplier;

		_mult = value;

		// Leaving 1, or changing between two values other than 1, turns the block Black, plays
		// JellyGoodness with the multiplier minus 1 (2 gives JellyGoodness1) and arms the donut
		// flags; returning to 1 plays Waiting; an unchanged value does nothing. timer and
		// delayTimer are zeroed only in Reset.
		if(prev == 1 && Multiplier != 1)
        {
			this.Type = BlockType.Black;
			SetAnimationState("JellyGoodness" + (Multiplier - 1));
			AudioLibrary.CreateAudio("DonutBirth");
			donutIdle = true;
			donutParticle = true;
		}
        else if (Multiplier == 1 && prev != 1)
        {
			SetAnimationState("Waiting");
        }
        else if (prev != Multiplier)
        {
			this.Type = BlockType.Black;
			SetAnimationState("JellyGoodness" + (Multiplier - 1));
			AudioLibrary.CreateAudio("DonutBirth");
			donutIdle = true;
			donutParticle = true;
		}
	}

	internal void SetAnimationState(string stateName, float speed, float scale)
	{
		anim.SetState(stateName, Type, speed, scale);
	}
	internal void SetAnimationState(string stateName, float speed)
	{
		anim.SetState(stateName, Type, speed);
	}

	internal void SetAnimationState(string stateName)
	{
		// The control trail emits only while the FallControl animation is set.
		if (Trail)
		{
			Trail.enableEmission = stateName == "FallControl";
		}
		anim.SetState(stateName, Type);
	}

	internal void SetDecorationId(int id)
	{
		// An unknown id leaves the block unchanged; a known one replaces the current decoration by
		// removal rather than destruction and takes its animation.
		var decoration = global::Decoration.LoadFromDecorationID(id);
		if (decoration != null)
		{
			this.AttachDecoration(decoration, false);
		}
	}
	internal int GetDecorationId()
	{
		// A sprite variation wins over any decoration and is encoded as the ID plus 1000, so
		// variation 3 gives 1003; 0 means no decoration.
		if (SpriteVariationID != -1)
		{
			return SpriteVariationID + 1000;
		}
		if (!HasDecoration)
		{
			return 0;
		}
		return this._Decoration.ID;
	}

	public bool IsSpecial;
	internal void AddSpecial(int specialType, bool vert)
	{
		// An existing special decoration is removed first, so the new one attaches without running
		// the old one's destroy path.
		if (IsSpecial)
		{
			this.AttachDecoration(null, false);
		}
		IsSpecial = true;

		AudioLibrary.CreateAudio("SpecialBirth");

		// While the spawner is jiggling, the birth particle is BDBlaster instead of SpecialBirth
		// and the per-size match particles are skipped.
		if (!Spawner.IsJigglin)
        {
			TimedObject.Create(3, MuckBuddieParticles.GetParticle("SpecialBirth", Color.white, this.transform.localPosition, -1));
		}
        else
        {
			TimedObject.Create(3, MuckBuddieParticles.GetParticle("BDBlaster", Color.white, this.transform.localPosition, -1));
		}

		// specialType 1, 2 and 3 are the four-, five- and six-match specials; other values only
		// play the birth effect.
		switch (specialType)
		{
			case 1:
				if (!Spawner.IsJigglin)
				{
					var fourMatch = MuckBuddieParticles.GetParticle("FourMatch", Color.white, Vector2.zero, -1);
					TimedObject.Create(2, fourMatch);
				}

				// The direction animation is set before attaching; with special true,
				// AttachDecoration leaves it in place.
				if (vert)
				{
					SetAnimationState("P1Vert");
				}
				else
				{
					SetAnimationState("P1Horz");

				}

				AttachDecoration(new Decoration_SM_P1(vert), true);

				break;
			case 2:
				if (!Spawner.IsJigglin)
				{
					var fiveMatch = MuckBuddieParticles.GetParticle("FiveMatch", Color.white, Vector2.zero, -1);
					TimedObject.Create(2, fiveMatch);
				}

				AttachDecoration(new Decoration_SM_P2(), true);
				SetAnimationState("P2");
				break;
			case 3:
				if (!Spawner.IsJigglin)
				{
					var sixMatch = MuckBuddieParticles.GetParticle("SixMatch", Color.white, Vector2.zero, -1);
					TimedObject.Create(2, sixMatch);
				}

				AttachDecoration(new Decoration_SM_P3(), true);
				SetAnimationState("P3");
				break;
		}
	}
}
