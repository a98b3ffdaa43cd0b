/*
 * Attaches behaviour to grid blocks through optional callbacks. Each Decoration subclass fills in
 * the handler fields it needs in its constructor, and each Invoke method runs the decoration's own
 * handler, then the same call on every child in Decorations. BlockDecorationDefine and
 * LoadFromDecorationID build decorations from a name or an id. Decoration_Bomb counts down while
 * its block is at rest and adds a Bomb grid event at zero or on destruction.
 * Decoration_BirthdayBlaster adds hat and flame children and explodes when it is matched,
 * destroyed or removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Gridv2.GridEvents;

public class BlockDecorationDefine : IFuel
{
    public string name;

    public override string Comparator
    {
        get
        {
            return name;
        }
    }

    /// <summary>
    /// Builds a fresh decoration on every read, as GetDecoration does.
    /// </summary>
    public Decoration dec
    {
        get
        {
            return GetDecoration();
        }
    }

    /// <summary>
    /// Each call returns a new instance. P1 gets a true or false flag with even odds, and an
    /// unknown name gives a plain Decoration with no handlers.
    /// </summary>
    public Decoration GetDecoration()
    {
        switch (name)
        {
            case "Bomb":
                return new Decoration_Bomb();
            case "P1":
                return new Decoration_SM_P1(UnityEngine.Random.Range(0, 2) == 1);
            case "P2":
                return new Decoration_SM_P2();
            case "P3":
                return new Decoration_SM_P3();
            case "BirthdayBlaster":
                return new Decoration_BirthdayBlaster();
            default:
                return new Decoration();
        }
    }
}

public class Decoration
{
    public delegate bool RegisterDelegate();

    internal Action<BlockState> OnStateChange;
    internal RegisterDelegate OnRegister;
    internal Action<Block> OnAttach;
    internal Action OnUpdate;
    internal Action OnLateUpdate;
    internal Action OnQueueActivate;
    internal Action<BlockType> OnMatch;
    internal Action OnDestory;
    internal Action OnRemove;
    internal Action Trigger;
    internal Action OnAnimDestory;

    internal Block AttachedTo;
    public virtual void InvokeJiggle()
    {
        
    }

    internal int ID;
    internal string Name = "Base";
    /// <summary>
    /// Child decorations that receive each Invoke call after this decoration's own handler; empty
    /// by default.
    /// </summary>
    Decoration[] Decorations = new Decoration[0];
    public void InvokeAttach(Block b)
    {
        if (OnAttach != null)
            OnAttach(b);
        for (int i = 0; i < Decorations.Length; i++)
        {
            Decorations[i].InvokeAttach(b);
        }
    }

    public void InvokeOnQueueActivate()
    {
        if (OnQueueActivate != null)
            OnQueueActivate();
        for (int i = 0; i < Decorations.Length; i++)
        {
            Decorations[i].InvokeOnQueueActivate();
        }
    }

    /// <summary>
    /// Starts from false, so a decoration without OnRegister returns false. Because &amp;&amp;
    /// short-circuits, children are asked only while allow is still true.
    /// </summary>
    public bool InvokeRegister()
    {
        bool allow = false;
        if (OnRegister != null)
            allow = OnRegister();
        for (int i = 0; i < Decorations.Length; i++)
        {
            allow = allow && Decorations[i].InvokeRegister();
        }
        return allow;
    }

    public void InvokeStateChange(BlockState newstate)
    {
        if (OnStateChange != null)
            OnStateChange(newstate);
        for (int i = 0; i < Decorations.Length; i++)
        {
            Decorations[i].InvokeStateChange(newstate);
        }
    }

    public void InvokeMatch(BlockType MatchColor)
    {
        if (OnMatch != null)
            OnMatch(MatchColor);
        for (int i = 0; i < Decorations.Length; i++)
        {
            Decorations[i].InvokeMatch(MatchColor);
        }
    }

    public void InvokeDestory()
    {
        if (OnDestory != null)
            OnDestory();
        for (int i = 0; i < Decorations.Length; i++)
        {
            Decorations[i].InvokeDestory();
        }
    }

    public void InvokeAnimDestory()
    {
        if (OnAnimDestory != null)
            OnAnimDestory();
        for (int i = 0; i < Decorations.Length; i++)
        {
            Decorations[i].InvokeAnimDestory();
        }
    }

    public void InvokeUpdate()
    {
        if (OnUpdate != null)
            OnUpdate();
        for (int i = 0; i < Decorations.Length; i++)
        {
            Decorations[i].InvokeUpdate();
        }
    }

    public void InvokeLateUpdate()
    {
        if (OnLateUpdate != null)
            OnLateUpdate();
        for (int i = 0; i < Decorations.Length; i++)
        {
            Decorations[i].InvokeLateUpdate();
        }
    }

    public void InvokeRemove()
    {
        if (OnRemove != null)
            OnRemove();
        for (int i = 0; i < Decorations.Length; i++)
        {
            Decorations[i].InvokeRemove();
        }
    }

    /// <summary>
    /// Ids match the ID values set in each subclass constructor; 101 is the P1 variant with false,
    /// and 0 or unknown ids give null.
    /// </summary>
    public static Decoration LoadFromDecorationID(int id)
    {
        switch (id)
        {
            case 0: {
                    return null;
                }
            case 1:
                return new Decoration_SM_P1(true);
            case 2:
                return new Decoration_SM_P2();
            case 3:
                return new Decoration_SM_P3();
            case 4:
                return new Decoration_Bomb();
            case 5:
                return new Decoration_BirthdayBlaster();
            case 101:
                return new Decoration_SM_P1(false);
            default:
                return null;
        }
    }

    /// <summary>
    /// Static list shared by all decorations; Add does not check for duplicates, and each Remove
    /// call takes out one occurrence.
    /// </summary>
    static List<Decoration> BroadcastList = new List<Decoration>();

    public void SubscribeToDecList()
    {
        BroadcastList.Add(this);
    }
    public void UnsubscribeToDecList()
    {
        BroadcastList.Remove(this);
    }
}

public class Decoration_Bomb : Decoration, IRange
{
    /// <summary>
    /// Guards AddEvent so the bomb fires once, whether the countdown ends first or the block is
    /// destroyed first.
    /// </summary>
    private bool Exploded;
    public Animation anim;
    /// <summary>
    /// Countdown left, reduced by deltaTime times GridSpeed; Attach resets it to the length of the
    /// CherryBomb2 clip.
    /// </summary>
    private float TotalTime = 3.0f;
    string AnimationName = "CherryBomb2";
    /// <summary>
    /// Whole-second count derived as (int)TotalTime + 1, e.g. 2.3 s left gives 3.
    /// </summary>
    private int Oldcount = -1;

    public Decoration_Bomb()
    {
        ID = 4;
        InRange = new List<Block>();
        Name = "Bomb";
        OnAttach = Attach;
        OnUpdate = Update;
        OnDestory = Destroy;
        OnLateUpdate = Later;
    }

    public List<Block> InRange { get; set; }

    /// <summary>
    /// Poses the block at the point of the clip that matches the elapsed countdown: with a 3 s clip
    /// and 1 s left, it samples time 2 s. The state is enabled only while sampling and disabled
    /// again right after.
    /// </summary>
    void Later()
    {
        if (anim == null || anim[AnimationName] == null)
        {
            return;
        }

        float sampleTime = anim[AnimationName].length - TotalTime;
        anim[AnimationName].enabled = true;
        anim[AnimationName].time = sampleTime;
        anim[AnimationName].clip.SampleAnimation(AttachedTo.anim.gameObject, sampleTime);
        anim[AnimationName].enabled = false;
    }

    private void Attach(Block b)
    {
        AttachedTo = b;
        anim = b.anim.GetComponent<Animation>();
        if (anim != null && anim[AnimationName] != null)
        {
            anim[AnimationName].weight = 1;
            TotalTime = anim[AnimationName].length;
        }
        else
            Console.LogError("Err");
    }

    public void UpdateSpeeds()
    {
    }

    private void Update()
    {
        float speed = Time.deltaTime * Gridv2.Grid.GridSpeed;

        // The countdown pauses whenever the block is in any state other than AtRest, and also
        // while Spawner.GameOver is set.
        if (AttachedTo.State != BlockState.AtRest)
            return;
        if (speed > 0 && TotalTime > 0)
        {
            TotalTime -= speed * (Spawner.GameOver ? 0 : 1);
            if (TotalTime < 0)
                TotalTime = 0;
            UpdateSpeeds();
            if (Oldcount != (int)TotalTime + 1)
            {
                Oldcount = (int)TotalTime + 1;
            }
        }
        if (TotalTime <= 0)
        {
            if (!Exploded)
            {
                AddEvent();
            }
            TotalTime = 0;
        }
    }

    /// <summary>
    /// Maps the remaining time to a speed of 1 at 3 s, 2 at 1.5 s and 3 at 0, clamped to the range
    /// 0 to 3.
    /// </summary>
    public float GetAnimSpeed()
    {
        return Mathf.Clamp((3 - TotalTime) / 3 * 2 + 1, 0, 3);
    }

    private void Destroy()
    {
        if (!Exploded)
            AddEvent();
    }

    void AddEvent()
    {
        // Set before the event is queued, so any later Destroy or Update call sees the bomb as
        // spent.
        Exploded = true;

        Gridv2.Grid.CurrentVars.AchieveCounter[9]++;
        AudioLibrary.CreateAudio("CherryBombExplode");

        Gridv2.Grid.AddEvent(new Bomb(AttachedTo, "Bomb", false));
    }
}

public class Decoration_BirthdayBlaster : Decoration
{
    /// <summary>
    /// Makes Match act only once; Destroy and Remove reach Match only while this is false.
    /// </summary>
    private bool Exploded;

    public Decoration_BirthdayBlaster()
    {
        ID = 5;
        Name = "Waiting";
        OnAttach = Attach;
        OnDestory = Destroy;
        OnMatch = Match;
        OnRemove = Destroy;
    }

    void Attach(Block b)
    {
        // The names BlastFlame and BlastHat are the keys that Match and Destroy later pass to
        // RemoveChild.
        b.anim.AddChild("BlastFlame", new Animv2Clip() { Depth = -4, Anim = "BDFlame", Start_Frame = "Flame01", OffSet = new Vector3(0.6166287f, 1.652575f, 0) }, b.Type);
        b.anim.AddChild("BlastHat", new Animv2Clip() { Depth = -3, Anim = "", Start_Frame = "BreakfastBlaster", OffSet = new Vector3(0.15f, 0.93f, 0) }, b.Type);
        AttachedTo = b;
    }

    void Destroy()
    {
        // A blaster that is destroyed or removed before being matched still explodes, through
        // Match with BlockType.None.
        if (!Exploded)
            Match(BlockType.None);
        
        AttachedTo.anim.RemoveChild("BlastHat");
        AttachedTo.anim.RemoveChild("BlastFlame");
    }

    void Match(BlockType MatchColor)
    {
        if (Exploded)
            return;
        Exploded = true;
        // The sound plays only in the Play stage, but the Match condition count and the timed Bomb
        // event happen in every game state.
        if (Spawner.GameOverStage == GameState.Play)
            AudioLibrary.CreateAudio("BirthdayBlaster");
        Spawner.GameConditions.Update(ConditionType.Match, 1);
        Gridv2.Grid.AddTimedEvents(new Gridv2.GridEvents.Bomb(AttachedTo, "Bomb", false));
        AttachedTo.anim.RemoveChild("BlastHat");
        AttachedTo.anim.RemoveChild("BlastFlame");
    }
}
