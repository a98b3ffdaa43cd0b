/*
 * Drives a Unity Animation component from named state definitions looked up in Animv2Def.Lookup.
 * It also keeps a set of pooled child runners, one per clip name, in step with the active state.
 * SetState weighs a definition's priority and lock against the current one and resolves its
 * argument tokens with LoadArgs. It then either applies the definition at once through
 * InternalSetState or queues it in NextDef for Update. InternalSetState rebuilds the runners,
 * resumes override clips that are still playing, and starts the state's clip through SetAnim,
 * which substitutes tokens via ParseTunnel and Parse. Runners added by AddChild outlive state
 * changes until RemoveChild or HardReset.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using EnumExtensions;
using System;
using System.Text;

/// <summary>
/// Unity adds an Animation component when this script is attached, and the class reads it with
/// GetComponent&lt;Animation&gt;() throughout.
/// </summary>
[RequireComponent(typeof(Animation))]
/// <summary>
/// This is the replacement for the animation handeler. Notice the animation component requirement.
/// </summary>
public class Animv2Base : MonoBehaviour
{

    private static GameObject _DefaultRunnerRef;
    /// <summary>
    /// Shared by every instance: on first access it is loaded from the Defaults/RunnerDefault
    /// resource, renamed and deactivated, and it then serves as the key into OPManager.Pool
    /// whenever runners are created or returned.
    /// </summary>
    public static GameObject RunnerRef
    {
        get
        {
            if (_DefaultRunnerRef == null)
            {
                _DefaultRunnerRef = Instantiate(Resources.Load("Defaults/RunnerDefault")) as GameObject;
                _DefaultRunnerRef.name = "Animation_DefaultRunnerRef";
                _DefaultRunnerRef.SetActive(false);

            }
            return _DefaultRunnerRef;
        }
    }

    /// <summary>
    /// Runners keyed by child name; names come from the current definition's Children or from
    /// AddChild.
    /// </summary>
    private Dictionary<string, Animv2Runner> LoadedRunners = new Dictionary<string, Animv2Runner>();

    private static GameObject _DefaultAnimObjRef;
    /// <summary>
    /// Same lazy pattern as RunnerRef, loading Defaults/DefaultAnimObject once and keeping it
    /// inactive.
    /// </summary>
    public static GameObject AnimObjRef
    {
        get
        {
            if (_DefaultAnimObjRef == null)
            {
                _DefaultAnimObjRef = Instantiate(Resources.Load("Defaults/DefaultAnimObject")) as GameObject;
                _DefaultAnimObjRef.name = "Animation_DefaultAnimObjRef";
                Console.Log(_DefaultAnimObjRef, _DefaultAnimObjRef);
                _DefaultAnimObjRef.SetActive(false);
            }
            return _DefaultAnimObjRef;
        }
    }

    /// <summary>
    /// Set once an overriding definition is applied; while set, SetState ignores any definition
    /// that is not itself overriding, and only Reset clears it.
    /// </summary>
    private bool IsLocked;

    /// <summary>
    /// Color from the last accepted SetState; InternalSetState and GetDef copy it into ColorState,
    /// which is the color the runners receive.
    /// </summary>
    private BlockType SavedType;
    private BlockType ColorState;
    private Animv2Def currentDef;
    private Animv2Def NextDef;
    private float NextSpeed;

    public float speed = 1.0f;
    public float AnimScale = 1.0f;
    public BlockType CurrentColor;

    public string DebugState = string.Empty;
    public string DebugAnim = string.Empty;
    public string DefaultAnim = string.Empty;
    public bool Track;

    public Block _Block;

    /// <summary>
    /// Maps each argument token of the current definition to its resolved text, and also holds the
    /// integer stored under LastIdle by Parse.
    /// </summary>
    private IDictionary ResolvedArgs = new Hashtable();


    /// <summary>
    /// Returns every AddChild runner to the pool, then reactivates and rewinds the remaining
    /// runners before the ordinary Reset, which itself leaves runners untouched.
    /// </summary>
    public void HardReset()
    {
        if (Track)
            Console.Log("ResetOverride");

        for (int i = 0; i < ExternalChildren.Count; i++)
        {
            if (LoadedRunners.ContainsKey(ExternalChildren[i]))
            {
                OPManager.Pool[RunnerRef].Destory(LoadedRunners[ExternalChildren[i]].gameObject);
                LoadedRunners.Remove(ExternalChildren[i]);
            }
        }
        ExternalChildren.Clear();
        foreach (var a in LoadedRunners)
        {
            a.Value.gameObject.SetActive(true);
            a.Value.Reset(true);
            a.Value.ResetFrameToDefault();
        }
        Reset();
    }

    /// <summary>
    /// Clears the state bookkeeping (current and queued definitions, lock, sorting override,
    /// lockout) and stops the clip without touching runners, so SetState can call it
    /// mid-transition; each idle particle system stops emitting before the particle object is
    /// destroyed.
    /// </summary>
    public void Reset()
    {
        _LockSorting = -1;
        _Block = transform.root.GetComponent<Block>();
        currentDef = null;
        NextDef = null;
        IsLocked = false;
        transform.up = Vector3.up;
        FindUpVect = false;
        ResetAnim();
        DefaultAnim = string.Empty;
        lockout = false;
        needsParticle = false;
        GetComponent<Animation>().Stop();
        if (IdleParticle != null)
        {
            if (IdleParticleChildren.Length > 0)
            {
                for (int i = 0; i < IdleParticleChildren.Length; i++)
                {
                    IdleParticleChildren[i].enableEmission = false;

                }
            }

            Destroy(IdleParticle, 0f);
            IdleParticle = null;
        }

        if (idleSound != null)
        {
            idleSound.Stop();
            Destroy(idleSound);
            idleSound = null;
        }
    }

    public void ResetAnim()
    {
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        transform.eulerAngles = Vector3.zero;
    }

    public List<string> LastOverridingAnims = new List<string>();

    /// <summary>
    /// An unknown name clears currentDef and logs a warning, so the next Update re-applies any
    /// queued NextDef from scratch.
    /// </summary>
    private Animv2Def GetDef(string s)
    {
        if (!Animv2Def.Lookup.ContainsKey(s))
        {
            currentDef = null;
            ColorState = SavedType;
            Console.LogWarning("Unknown state: " + s);
            return null;
        }
        return Animv2Def.Lookup[s];
    }
    /// <summary>
    /// Plays a clip outside the state system; names absent from the Animation component are
    /// ignored. Each played name is recorded so InternalSetState can resume it at the same time,
    /// and with stopAll the object and runners are reset and the GameObject toggled before the clip
    /// plays alone.
    /// </summary>
    public void Override(string s, bool stopAll = false)
    {
        if (GetComponent<Animation>()[s] == null)
            return;

        // This clip name sets lockout, which makes Update skip queued states, delays and idle
        // effects until Reset clears it.
        if (s == "BeGone2")
            lockout = true;
        DebugAnim = s;
        LastOverridingAnims.Add(s);
        if (Track)
            Console.Log("Playing Animation :" + s);
        if (!stopAll)
            GetComponent<Animation>().Blend(s);
        else {
            ResetAnim();
            foreach (var a in LoadedRunners)
            {
                a.Value.ResetFrameToDefault();
                a.Value.ResetTransform();
            }
            GetComponent<Animation>().Stop();
            gameObject.SetActive(false);
            gameObject.SetActive(true);
            GetComponent<Animation>().Play(s);
        }
 
    }

    /// <summary>
    /// Names added through AddChild; InternalSetState never returns these runners to the pool.
    /// </summary>
    private List<string> ExternalChildren = new List<string>();

    private int _LockSorting = -1;
    /// <summary>
    /// Setting it makes every runner recompute its depth; Reset restores -1.
    /// </summary>
    public int LockSorting
    {
        get
        {
            return _LockSorting;
        }
        set
        {
            _LockSorting = value;
            foreach (var a in LoadedRunners)
            {
                a.Value.RefreshDepth();
            }
        }
    }

    /// <summary>
    /// Creates the runner if needed and marks the name as external. Calling it twice with one name
    /// adds two entries to ExternalChildren, and RemoveChild removes one of them.
    /// </summary>
    public void AddChild(string name, Animv2Clip c, BlockType Type, float speed = 1)
    {
        if (!LoadedRunners.ContainsKey(name))
            CreateRunner(name);
        LoadedRunners[name].Set(c, Type, speed);
        ExternalChildren.Add(name);
    }

    /// <summary>
    /// Only names added through AddChild are returned to the pool; runners owned by the current
    /// definition are left alone.
    /// </summary>
    public void RemoveChild(string name)
    {
        if (!ExternalChildren.Contains(name))
            return;
        if (!LoadedRunners.ContainsKey(name))
            return;


        OPManager.Pool[RunnerRef].Destory(LoadedRunners[name].gameObject);
        LoadedRunners.Remove(name);
        ExternalChildren.Remove(name);
    }

    /// <summary>
    /// Re-applies the last state with its saved color, speed, scale and particle flag; clearing
    /// currentDef and passing Imediate skips the lock and priority checks.
    /// </summary>
    public void Refresh()
    {
        currentDef = null;
        SetState(DebugState, SavedType, NextSpeed, AnimScale, true, needsParticle);
    }

    /// <summary>
    /// Rejects the definition when locked and it is not overriding, or when its priority is lower
    /// while a clip plays. Example: current priority 5 playing, Next priority 3 is dropped; once
    /// the clip stops, it is accepted.
    /// </summary>
    public void SetState(string state, BlockType ColorState, float speed = 1, float scale = 1, bool Imediate = false, bool idleParticle = false)
    {
        var Next = GetDef(state);
        if (Next == null)
            return;
        if(currentDef != null)
        {
            if (IsLocked && !Next.IsOveriding)
                return;

            if (Track)
                Console.Log(currentDef.State_Name + ":" + currentDef.Priority + " vs " + Next.State_Name + ":" + Next.Priority);
            if (Next.Priority < currentDef.Priority && GetComponent<Animation>().isPlaying)
                return;   
        }
        // With currentDef cleared, the definition is applied below rather than queued.
        if (Imediate)
        {
            currentDef = null;
        }
        DebugState = state;
        this.SavedType = ColorState;

        this.NextSpeed = speed;
        this.AnimScale = scale;

        this.CurrentColor = ColorState;


        // Args must be resolved before InternalSetState, because SetAnim's ParseTunnel reads ResolvedArgs.
        LoadArgs(Next.Args);
        // Applying it now gives the comparisons below a currentDef to read.
        if (currentDef == null)
            InternalSetState(Next);

        // An overriding definition with the current name, or any higher-priority one, is wiped by
        // Reset and reapplied below; right after the first-time apply above the names match, so an
        // overriding definition is applied twice.
        if (Next.IsOveriding && Next.State_Name == currentDef.State_Name)
            this.Reset();
        else if (Next.Priority > currentDef.Priority)
        {
            if (Track)
                Console.Log("Priority change! '" + Next.Anim + "'");
            this.Reset();
        }

        // A different overriding definition is applied at once; anything else waits in NextDef for
        // Update, and speed changes take effect now only when the same state is requested again.
        if (currentDef == null)
        {
            InternalSetState(Next);
            return;
        } else if(currentDef.State_Name != Next.State_Name && Next.IsOveriding)
        {
            InternalSetState(Next);
            return;
        } else
        {

            NextDef = Next;
            if (this.speed != speed)
            {
                if (state == currentDef.State_Name)
                    SetSpeed(speed);
            }
        }

        // Reached only when the definition was queued; the immediate branches return first. The
        // idle sound is created stopped, and Update plays it after the random 0.1 to 3 second
        // idleDelay.
        needsParticle = idleParticle;

        if(needsParticle)
        {
            this.idleSound = AudioLibrary.CreateAudio(state + "Idle");
            idleSound.Stop();
            idleDelay = UnityEngine.Random.Range(0.1f, 3f);
            Console.Log(idleDelay);
        }
    }
    private bool needsParticle;
    private float idleDelay;
    public AudioInstance idleSound;

    /// <summary>
    /// Applies to every runner and to the clip last started by SetAnim, if the component has it.
    /// </summary>
    public void SetSpeed(float s)
    {
        foreach (var a in LoadedRunners)
        {
            a.Value.SetSpeed(s);
        }

        if (GetComponent<Animation>()[currentAnim] != null)
            GetComponent<Animation>()[currentAnim].speed = s;

        speed = s;
    }

    /// <summary>
    /// When tracking, pauses the editor and logs the stack trace of the destruction.
    /// </summary>
    private void OnDestroy()
    {
        if (Track)
        {
            Debug.Break();
            Console.Log("Bleh " + Environment.StackTrace);
        }
    }


    public Animv2Runner GetChild(string name)
    {
        if(LoadedRunners.ContainsKey(name))
            return LoadedRunners[name];
        return null;
    }

    /// <summary>
    /// Runs the definition's Event on the root Block, then soft-resets runners named in
    /// Next.Children, returns the others to the pool unless added through AddChild, creates missing
    /// ones and gives each child its clip, color and speed.
    /// </summary>
    private void InternalSetState(Animv2Def Next)
    {

        if (Track)
            Console.Log("Setting state to " + Next.State_Name);

        NextDef = Next;
        if (Next.Event != null)
            Next.Event(transform.root.gameObject.GetComponent<Block>());

        ColorState = SavedType;
        speed = NextSpeed;

        if (Next.IsOveriding)
            IsLocked = true;

        List<string> Removal = new List<string>();
        foreach (var a in LoadedRunners)
        {
            bool isIn = false;
            foreach (Animv2Clip c in Next.Children)
            {
                if (c.Name == a.Key)
                {
                    isIn = true;
                    a.Value.Reset(false);
                    break;
                }
            }
            if (!isIn)
                Removal.Add(a.Key);
        }


        //delete invalid Runners
        foreach (var a in Removal)
        {

            if (ExternalChildren.Contains(a))
                continue;

            OPManager.Pool[RunnerRef].Destory(LoadedRunners[a].gameObject);
            LoadedRunners.Remove(a);

        }
        
        foreach (var c in Next.Children)
        {
            if (!LoadedRunners.ContainsKey(c.Name))
            {
                CreateRunner(c.Name);
            }
            LoadedRunners[c.Name].Set(c, ColorState, speed);
        }

        // Override clips still playing are captured with their time, finished ones are dropped,
        // and after the reset and Stop the captured clips restart at those times.
        List<object[]> Values = new List<object[]>();
        List<string> Remove = new List<string>();
        //Really should sample these because unity doesn't properly apply these rotations for the end frame 
        foreach (var a in LastOverridingAnims)
        {
            if (GetComponent<Animation>().IsPlaying(a))
            {
                Values.Add(new object[] { a, GetComponent<Animation>()[a].time }); 
            }
            else
                Remove.Add(a);
        }
        for (int i = 0; i < Remove.Count; i++)
        {
            LastOverridingAnims.Remove(Remove[i]);
        }
        ResetAnim();
        gameObject.SetActive(false);
        gameObject.SetActive(true);
        GetComponent<Animation>().Stop();
        for (int i = 0; i < Values.Count; i++)
        {
            GetComponent<Animation>().Play((string)Values[i][0]);
            GetComponent<Animation>()[(string)Values[i][0]].time = (float)Values[i][1];
        }


        
        // An empty Anim leaves the component stopped and the transform at identity; a clip named
        // Idle starts at a random time between 0 and its length.
        if (Next.Anim != string.Empty)
        {
            SetAnim(Next.Anim, Next.Delay);
            if (GetComponent<Animation>()[currentAnim] != null)
            {
                if (Next.Anim == "Idle")
                {
                    GetComponent<Animation>()[currentAnim].time = UnityEngine.Random.Range(0, GetComponent<Animation>()[currentAnim].length);
                }
                GetComponent<Animation>()[currentAnim].speed = speed;
            }
        }
        else
        {  //reset base component
            transform.localScale = Vector3.one;
            transform.localPosition = Vector3.zero;
            GetComponent<Animation>().Stop();
            transform.eulerAngles = Vector3.zero;
            DebugAnim = string.Empty;
            currentDelay = 0;
        }

        // Set last, so anything run from the Event or SetAnim above still sees the previous
        // definition.
        currentDef = Next;
    }

    /// <summary>
    /// Removes the clip, waits one frame, re-adds it and restarts it if the current definition
    /// still uses that name; returns at once when the component has no such state.
    /// </summary>
    private IEnumerator WaitForOne(string anim)
    {
        if (!GetComponent<Animation>()[anim])
            yield break;

        var clip = GetComponent<Animation>()[anim].clip;
        GetComponent<Animation>().RemoveClip(clip);
        yield return 0;
        GetComponent<Animation>().AddClip(clip, clip.name);
        if(currentDef.Anim == anim)
            SetAnim(currentDef.Anim, currentDef.Delay);
    }

    public void RefreshDepth()
    {
        foreach (var a in LoadedRunners)
        {
            a.Value.RefreshDepth();
        }
    }

    /// <summary>
    /// Token substitution can produce an empty name, in which case the component is disabled
    /// instead of played.
    /// </summary>
    public void SetAnim(string s, float delay)
    {
        s = ParseTunnel(s);

        if(s == string.Empty)
        {
            GetComponent<Animation>().enabled = false;
            return;
        } else
            GetComponent<Animation>().enabled = true;

        if (GetComponent<Animation>()[s] == null)
            return;

        DebugAnim = s;
        DefaultAnim = s;

        currentDelay = 0;
        currentAnim = s;

        if (Track)
        Console.Log("Playing Animation :" + s);

        if (Track)
            Debug.Log("Set Anim = " + s, this.gameObject);
        GetComponent<Animation>().Blend(s);

        // This clip is forced to full weight at its first frame and sampled, so its pose applies
        // immediately rather than blending in.
        if(s == "LvlUnlockBerth")
        {
            var a = GetComponent<Animation>()["LvlUnlockBerth"];
            a.enabled = true;
            a.weight = 1f;
            a.normalizedTime = 0;
            GetComponent<Animation>().Sample();
        }
        // A positive delay schedules a replay: 0.5 s on a 2 s clip gives currentDelay 2.5, which
        // Update counts down before calling SetAnim again.
        AnimDelay = delay;
        if(delay > 0)
            currentDelay = delay + GetComponent<Animation>()[s].length;
    }

    public bool FindUpVect;

    private bool lockout;

    public float currentDelay = 0;
    public float AnimDelay;
    string currentAnim;
    private void Update()
    {
        // The component runs only while there is a default clip or a recorded override.
        GetComponent<Animation>().enabled = DefaultAnim != string.Empty || LastOverridingAnims.Count != 0;
        if (Track && Input.GetKeyDown(KeyCode.F))
        {
            GetComponent<Animation>().Play(DefaultAnim);

            foreach (AnimationState a in GetComponent<Animation>())
            {
                Debug.Log(a.name + ":" + a.weight +":" + a.enabled);
            }
            GetComponent<Animation>().Sample();
            Debug.Log(transform.eulerAngles);
            Debug.Break();
        }


        // A state cleared by Reset, Refresh or an unknown name is rebuilt from the queued
        // definition.
        if(currentDef == null && NextDef != null)
        {
            InternalSetState(NextDef);
        }

        if (currentDef == null)
            return;

        if (Track)
            Console.Log(currentDef.State_Name + ":" + NextDef.State_Name + ":" + GetComponent<Animation>().IsPlaying(DefaultAnim) + ":" + DefaultAnim);

        if (lockout)
            return;

        // Definitions queued by SetState take effect here, on the next frame.
        if (currentDef.State_Name != NextDef.State_Name)
            InternalSetState(NextDef);

        if(currentDelay > 0)
        {
            currentDelay -= Time.deltaTime;
            if(currentDelay < 0)
            {
                SetAnim(currentAnim, AnimDelay);
            }
        }

        // ReEvaluateAnim restarts the clip whenever it has stopped playing.
        if (currentDef.ReEvaluateAnim)
        {
            if (GetComponent<Animation>()[currentAnim] != null)
            {
                if (!GetComponent<Animation>().IsPlaying(currentAnim))
                {
                    SetAnim(currentAnim, AnimDelay);
                }
            }
        }
 

        // When idleDelay reaches zero with needsParticle set, the particle and sound start once
        // and the flag is cleared.
        if (idleDelay <= 0 && needsParticle)
        {
            CreateIdleParticle();
            idleSound.Play();
            needsParticle = false;
        } else if(idleDelay > 0)
        {
            idleDelay -= Time.deltaTime;
        }
    }
    public GameObject IdleParticle;

    /// <summary>
    /// Spawns the state's idle particle under this object's parent at a fixed local position,
    /// caching its ParticleSystems so Reset can stop their emission.
    /// </summary>
    public void CreateIdleParticle()
    {
        IdleParticle = MuckBuddieParticles.GetParticle(DebugState + "Idle", Color.white, transform.localPosition, -1);
        IdleParticle.transform.parent = this.transform.parent;
        IdleParticle.transform.localPosition = new Vector3(0, 0.05714154f, -3);
        IdleParticleChildren = IdleParticle.GetComponentsInChildren<ParticleSystem>();


    }
    private ParticleSystem[] IdleParticleChildren = new ParticleSystem[] { };
    /// <summary>
    /// Expects "child-frame", e.g. "Tail-3" sets frame "3" on runner Tail; unknown children are
    /// ignored, and input without a '-' fails on the second index.
    /// </summary>
    public void SetFramOnChild(string Vars)
    {
        string[] split = Vars.Split(new[] { '-' });
        var Child = GetChild(split[0]);
        if (Child != null)
            Child.SetFrame(split[1]);
    }

    /// <summary>
    /// Takes a runner from the pool keyed by RunnerRef, parents and registers it, then moves its
    /// Child under it before the hard reset; Dictionary.Add throws on an existing name, so callers
    /// check first.
    /// </summary>
    public void CreateRunner(string name)
    {
        var runnerObject = OPManager.Pool[RunnerRef].Instantiate<GameObject>();
        runnerObject.name = name;
        runnerObject.transform.parent = this.transform;
        Animv2Runner r = runnerObject.GetComponent<Animv2Runner>();
        r.Base = this;
        LoadedRunners.Add(name, r);
        r.Child.transform.parent = runnerObject.transform;

        r.Reset(true);
    }

    /// <summary>
    /// Splits on '_' and joins the pieces with no separator, using LoadArgs' resolved text or
    /// parsing the piece. Example: with Color among the Args and CurrentColor Rainbow, "Walk_Color"
    /// becomes "WalkRainbow".
    /// </summary>
    public string ParseTunnel(string s)
    {
        if (s == null)
            return s;
        //This handels tunneling. The tunneled results save as is done by loadargs
        string[] split = s.Split(new[] { '_' });

        StringBuilder sb = new StringBuilder(string.Empty);
        foreach (var a in split)
        {
            if (ResolvedArgs.Contains(a))
            {
                sb.Append(ResolvedArgs[a]);
            }
            else {
                Parse(a, ref sb);
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Resolving once per accepted state keeps random tokens stable for that state when read
    /// through ParseTunnel; Clear also drops LastIdle, and a repeated argument makes Hashtable.Add
    /// throw.
    /// </summary>
    private void LoadArgs(IList list)
    {
        ResolvedArgs.Clear();
        StringBuilder sb = new StringBuilder(string.Empty);
        for (int i = 0; i < list.Count; i++)
        {
            string a = list[i].ToString();
            Parse(a, ref sb);
            ResolvedArgs.Add(a, sb.ToString());
            sb.Remove(0, sb.Length);
        }
    }

    /// <summary>
    /// Resolves one token and appends it. Color, color and CM give empty text when CurrentColor is
    /// neither Rainbow nor passes Rainbow.Has, and a failed name lookup is logged and also gives
    /// empty.
    /// </summary>
    public void Parse(string s, ref StringBuilder sb)
    {
        string Result = s;
        switch (s)
        {
            case "Color":
                string colorName = string.Empty;
                try
                {
                    if (CurrentColor == BlockType.Rainbow)
                    {
                        colorName = "Rainbow";
                    } else if(BlockType.Rainbow.Has(CurrentColor))
                    {
                        colorName = Block.TypeToName[CurrentColor];
                    }

                }
                catch
                {
                    Console.LogError("Error! Unknown color :" + CurrentColor, this.gameObject);
                }
                Result = colorName;
                break;
            case "color":

                string lowerColorName = string.Empty;
                try
                {
                    if (CurrentColor == BlockType.Rainbow)
                    {
                        lowerColorName = "Rainbow".ToLower();
                    }
                    else if (BlockType.Rainbow.Has(CurrentColor))
                    {
                        lowerColorName = Block.TypeToName[CurrentColor].ToLower();
                    }

                }
                catch
                {
                    Console.LogError("Error! Unknown color :" + CurrentColor, this.gameObject);
                }
                Result = lowerColorName;
                break;
            //Checks if R aninmal is trying to wear a white block
            case "WhiteCheck":
                if (CurrentColor == BlockType.Rainbow)
                {
                    Result = "Rainbow";
                }else
                {
                    Result = string.Empty;
                }
                break;
            case "ColorCheck":
                if (CurrentColor == BlockType.Pink)
                {
                    Result = "Pink";
                }
                else
                {
                    Result = string.Empty;
                }
                break;

            case "CM":
                string colorOrFriend = string.Empty;
                try
                {
                    if (CurrentColor == BlockType.Rainbow)
                    {
                        colorOrFriend = "Friend";
                    }
                    else if (BlockType.Rainbow.Has(CurrentColor))
                    {
                        colorOrFriend = Block.TypeToName[CurrentColor];
                    }

                }
                catch
                {
                    Console.LogError("Error! Unknown color :" + CurrentColor, this.gameObject);
                }
                Result = colorOrFriend;
                break;
        }

        // A three-character token accepted here with two digits becomes a random integer in that
        // inclusive range, e.g. R13 yields 1, 2 or 3; non-digits keep the token.
        if (Gridv2.Grid.FastStartsWith(s, "R"))
        {
            if (s.Length == 3)
            {
                int min, max;
                if (!int.TryParse(s[1].ToString(), out min))
                    Result = s;
                else if(!int.TryParse(s[2].ToString(), out max))
                    Result = s;
                else
                    Result = UnityEngine.Random.Range(min, max + 1).ToString();
            }

        }

        if (s.Length > 1)
        {
            // Any token whose text after its first character is Idle picks a variant: rolls 0-4,
            // 5-9 and 10-14 give 1, 2 and 3 (5% each), others 0; a nonzero repeat of LastIdle
            // falls back to 0.
            if (s.Substring(1) == "Idle")
            {
                string lastIdleKey = "LastIdle";
                if (!ResolvedArgs.Contains(lastIdleKey))
                    ResolvedArgs.Add(lastIdleKey, -1);

                int lastIdle = (int)ResolvedArgs[lastIdleKey];
                int i = UnityEngine.Random.Range(0, 100);
                int n = -1;
                if (i < 5)
                {
                 
                    n = 1;
                }
                else if (i < 10)
                {
                    n = 2;
                }
                else if (i < 15)
                {
                    n = 3;
                }
                else
                {
                    n = 0;
                }

                if (lastIdle != 0)
                {
                    if (lastIdle == n)
                    {
                        n = 0;
                    }
                }

                Result = n +"Idle";
                ResolvedArgs[lastIdleKey] = n;

            }
        }

        sb.Append(Result);
    }
}
