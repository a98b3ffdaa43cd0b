/*
 * Drives one bonus tile drawn through a child Animv2Base, carrying a colour type, a multiplier,
 * one life and an optional black layer. GridBonus.SearchAndUse calls SpendLife on a match: a black
 * tile only loses its layer, otherwise score is added and the spent life starts DeathTimer.
 * IsDestoryed is true from that moment, and Update destroys the object with a particle burst once
 * the match animation time has run out. PTimer gives a delayed particle and sound burst the same
 * way.
 */
using UnityEngine;
using System.Collections.Generic;
using Gridv2;
using System;

public class GridBonusItem : MonoBehaviour, IColor
{
	private const float FinalAlpha = 1;
	float DeathTimer;

	private bool _IsBlack;
	private BlockType _Type;
	public Color32 _BaseColor = Color.white;
	public int mult = 1;
	/// <summary>
	/// Starts at 1, so the first non-black spend begins the tile's destruction.
	/// </summary>
	private int Lifes = 1;

	private Animv2Base Base;

	public bool IsBlack
	{
		get
		{ 
			return this._IsBlack;
		}
		set
		{
			// Only a change adds or removes the "Layer" child, so setting the same value twice
			// does not stack layers; AddChild gets this.Type while _IsBlack is still false, so it
			// receives the real colour, not Black.
			if (this._IsBlack != value)
			{
				if (value)
				{
					this.Base.AddChild("Layer", new Animv2Clip
					{
						Start_Frame = "peanutbutter",
						OffSet = new Vector3(0f, 0.0513f, 0f),
						Depth = 463f,
                        LayerIDMinusOne = -1
					}, this.Type);
				}
				else if (this.Base.GetChild("Layer") != null)
				{
					this.Base.RemoveChild("Layer");
				}
			}
			this._IsBlack = value;
		}
	}
	public BlockType Type
	{
		get
		{
			// Reads Black while the layer is on; the setter always stores the real colour in
			// _Type.
			return (!this.IsBlack) ? this._Type : BlockType.Black;
		}
		set
		{
			this._Type = value;
			// The dictionary lookup throws KeyNotFoundException for any type missing from
			// TypeToColor.
			this.BaseColor = GridBonusItem.TypeToColor[value];
		}
	}
	public Color32 BaseColor
	{
		get
		{
			return this._BaseColor;
		}
		set
		{
			this._BaseColor = value;
		}
	}

	public bool IsDestoryed
	{
		get
		{
			// A positive DeathTimer marks a pending destruction; GridBonus.Get treats such an item as
			// already gone.
			return this.DeathTimer > 0f;
		}
	}

	/// <summary>
	/// GridBonus.Create calls SetActive(true) before setting Type or IsBlack, which runs Awake
	/// first, so Base is ready when the IsBlack setter uses it.
	/// </summary>
	private void Awake()
	{
		this.Base = base.GetComponentInChildren<Animv2Base>();
	}

    /// <summary>
    /// Runs after Create has set Type and mult, so the animation state and multiplier text reflect
    /// them.
    /// </summary>
    private void Start()
    {
        Base.SetState("Bonus", this.Type);
        this.UpdateText();
    }

	private void OnEnable()
	{
		// Each clone starts with DeathTimer at 0, so IsDestoryed is false until SpendLife sets it.
		this.DeathTimer = 0f;
	}

	private void Update()
	{
		
		if (this.PTimer > 0f)
		{
			this.PTimer -= Time.deltaTime * Gridv2.Grid.AnimationSpeed;
			if (this.PTimer <= 0f)
			{
				this.CreateParticle();
			}
		}
		
		// Example: animTime 0.5 with AnimationSpeed 1 destroys the tile about 0.51 seconds after
		// the spend, playing the particle first.
		if (this.DeathTimer > 0f)
		{
			this.DeathTimer -= Time.deltaTime * Gridv2.Grid.AnimationSpeed;
			if (this.DeathTimer <= 0f)
			{
				this.CreateParticle();
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}

	public void CreateParticle()
	{
		AudioLibrary.CreateAudio(Spawner.jellySounds[UnityEngine.Random.Range(0, Spawner.jellySounds.Count)]);
		TimedObject.Create(2f, MuckBuddieParticles.GetParticle("BonusMatch", this.BaseColor, base.transform.position, -1));
	}
	
	public bool SpendLife(float animTime, int x, int y)
	{
		if (this.IsBlack)
		{
			this.IsBlack = false;
            // IsBlack was cleared just above, so this.Type here gives the real colour; Lifes is
            // left untouched and false is returned.
            Spawner.AddScore(ScoreType.Splats_Black, new Vector3(x, y, -4f), animTime + 1f, Block.TypeToColor[this.Type], true, new float[] { mult }, null);
			AudioLibrary.CreateAudio(Spawner.jellySounds[UnityEngine.Random.Range(0, Spawner.jellySounds.Count)]);
			TimedObject.Create(2f, MuckBuddieParticles.GetParticle("PB_Match", this.BaseColor, base.transform.position, -1));
			return false;
		}
		this.Lifes--;
        // A rainbow tile scores as Splats_Purple, every other colour as Splats.
        if(Type == BlockType.Rainbow)
        {
            Spawner.AddScore(ScoreType.Splats_Purple, new Vector3(x, y, -4f), animTime + 1f, Block.TypeToColor[this.Type], true, new float[] { mult }, null);
        }
        else
        {
            Spawner.AddScore(ScoreType.Splats, new Vector3(x, y, -4f), animTime + 1f, Block.TypeToColor[this.Type], true, new float[] { mult }, null);
        }
		if (this.Lifes <= 0)
		{
			// The extra 0.01 keeps DeathTimer above zero even when animTime is 0, so IsDestoryed
			// becomes true at once.
			this.DeathTimer = animTime + 0.01f;
		}
		// True when destruction is pending, which SearchAndUse uses to raise GridBonus.Current.
		return DeathTimer > 0;
	}

    /// <summary>
    /// mult 2 shows frame "GGmultiply1" and mult 3 shows "GGmultiply2", each with the pop
    /// animation; 4 or more leaves the frame unchanged, and 1 or less sets an empty frame.
    /// </summary>
    public void UpdateText()
    {
        string target = String.Empty;
        Animv2Runner run = Base.GetChild("Mult");
        if (this.mult > 1)
        {
            if(this.mult < 4)
            {
                target = "GGmultiply" + (this.mult - 1);
                run.SetFrame(target);
                run.SetAnim("Mult_Pop");
                run.SetSpeed(1);
            }
        }
        else
        {
            run.SetFrame(target);
        }
    }
	/// <summary>
	/// Covers nine block types; assigning any other type to Type throws.
	/// </summary>
	public static Dictionary<BlockType, Color32> TypeToColor = new Dictionary<BlockType, Color32>
	{
		{
			BlockType.Black,
			Color.white
		},
		{
			BlockType.Blue,
			new Color32(0, 58, 255, 255)
		},
		{
			BlockType.Cyan,
			new Color(0f, 1f, 1f)
		},
		{
			BlockType.Green,
			new Color(0f, 1f, 0f)
		},
		{
			BlockType.Orange,
			new Color32(255, 111, 0, 255)
		},
		{
			BlockType.Pink,
			new Color(1f, 0f, 1f)
		},
		{
			BlockType.Rainbow,
			new Color32(188, 3, 183, 255)
		},
		{
			BlockType.Red,
			new Color(1f, 0f, 0f)
		},
		{
			BlockType.Yellow,
			new Color(0.949f, 0.8627f, 0.1f)
		}
	};

	/// <summary>
	/// Counted down in Update with AnimationSpeed scaling; when it passes zero, one particle and
	/// sound burst plays.
	/// </summary>
	public float PTimer;
}
