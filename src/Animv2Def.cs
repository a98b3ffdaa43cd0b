/*
 * Builds a static catalogue of visual states for game pieces, keyed by name, along with shared
 * tables of depths, offsets and frame names. Each state holds an ordered array of Animv2Clip
 * layers. Init is an iterator: its first step constructs every state, registers each one in Lookup
 * under its State_Name, and then yields once. Lookup is empty until Init has been stepped, and
 * stepping it a second time throws because Add refuses keys that are already present. The InkySpit
 * state has one callback attached, SpawnSpit, which during play creates a spit object, a sound and
 * a particle effect at a Block. The other tables are filled by static initializers when the type
 * is first used, and every caller shares them.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Gridv2;
using UnityEngine;

/// <summary>
/// Holds one named visual state: a root animation name, flags, timing and ordering values, and an
/// array of Animv2Clip layers that each carry their own frame, offset and depth. Instances here are
/// built inside Init and then read back through Lookup by State_Name. The static tables declared
/// alongside are shared by all instances and sit outside any single instance's serialized data.
/// </summary>
[Serializable]
public class Animv2Def
{
    /// <summary>
    /// Init registers the definition in Lookup under this key. Every entry in Init uses a distinct
    /// value. If a new definition repeats an existing State_Name, Dictionary.Add throws
    /// ArgumentException partway through Init, and Lookup keeps only the entries that came before
    /// it in the list.
    /// </summary>
    public string State_Name;
    /// <summary>
    /// Root animation name for the whole state. Entries in Init either leave it as string.Empty or
    /// name an animation, and several states share a name. For example, Body_Pop is used by
    /// Default, Null, Bonus, BombTack, SpecialFriends and SpecialTracking, and LvlUnlockBerth by
    /// Birth and the first two JellyGoodness states.
    /// </summary>
    public string Anim;
    /// <summary>
    /// Only the Waiting entry in Init sets this to true. Every other definition here keeps the
    /// default false.
    /// </summary>
    public bool ReEvaluateAnim;
    /// <summary>
    /// Delay value for the whole state, separate from the per-clip Delay on Animv2Clip. In Init
    /// only SpecialFriends and SpecialTracking set it, both to 1; every other entry stays at 0.
    /// </summary>
    public float Delay;
    /// <summary>
    /// Declared as the non-generic IList but backed by a List&lt;string&gt;. Add therefore accepts
    /// any object at compile time, while the list underneath throws ArgumentException for a value
    /// that is not a string. Null is accepted because string is a reference type. The field
    /// initializer gives each instance its own list, and no definition in Init adds anything to it.
    /// </summary>
    public IList Args = new List<string>();
    /// <summary>
    /// Set to true on HeavyRock, Bomb, P1Vert, P1Horz, P2, P3, all four JellyGoodness states, Cage,
    /// every Inky-prefixed state and Env. The remaining entries leave it false.
    /// </summary>
    public bool IsOveriding;
    /// <summary>
    /// True only on InkyIdle, InkyBirth, InkySpit and InkyRoar, the four entries whose root Anim
    /// names a Smore animation. InkyInfectSpit shares their layer layout but leaves this false and
    /// its Anim empty.
    /// </summary>
    public bool AnimationStateDependant;
    /// <summary>
    /// Integer rank per state; entries that omit it get 0. The values set in Init are: 11 for Bomb;
    /// 10 for P1Vert, P1Horz, P2, P3, SpecialFriends and SpecialTracking; 9 for the four
    /// JellyGoodness states; 1, 2 and 3 for Bounce0, Bounce2 and Bounce1; and 1 or 0 for the Inky
    /// states. InkyFrozen and InkyInfect write 0 explicitly, which matches the default.
    /// </summary>
    public int Priority;
    /// <summary>
    /// Ordered layers that make up the state, kept in the order written in Init, and that order
    /// varies between entries. BombDestroy puts LeftEye first and Body third, while Default starts
    /// with Shadow and then Body. Names such as Shadow, Body, LeftEye and Mouth repeat across many
    /// states and match keys in DepthLookup and BaseOffsets. The Null entry has an empty array.
    /// </summary>
    public Animv2Clip[] Children;
    /// <summary>
    /// Optional callback that receives the Block showing this state. In Init only InkySpit assigns
    /// it, to SpawnSpit; every other entry leaves it null, so a caller has to check before invoking
    /// it.
    /// </summary>
    public System.Action<Block> Event;
    /// <summary>
    /// No definition in Init assigns this, so every entry starts with the default value of
    /// BlockType.
    /// </summary>
    public BlockType CurrentColor;
    /// <summary>
    /// Shared registry from State_Name to definition, filled by Init. It is static and nothing here
    /// clears it, so it lasts as long as the loaded type. Reading a key through the indexer before
    /// Init has been stepped, or reading a key no entry defines, throws KeyNotFoundException;
    /// TryGetValue returns false in both cases instead.
    /// </summary>
    public static Dictionary<string, Animv2Def> Lookup = new Dictionary<string, Animv2Def>();
    /// <summary>
    /// Depth value per layer name. The keys Shadow, Body, Eyes, Mouth, Inky, LeftEye, MiddleEye and
    /// RightEye appear as clip Names in Init; FailedMouth, Slide, Special2 and Stem do not. Values
    /// run from 11 for Shadow down to -6 for Inky, with Body at 0 and most face parts at -1.
    /// Several clips in Init also set a Depth of their own, such as -8 on the special states' Body.
    /// </summary>
    public static Dictionary<string, float> DepthLookup = new Dictionary<string, float>{
        { "Shadow",11},
        { "Body",  0 },
        { "Eyes",  -1 },
        { "Mouth", -1 },
        { "Inky",  -6 },

        { "LeftEye",  -1 },
        { "MiddleEye",  -1 },
        { "RightEye", -1 },

        { "FailedMouth",  -0.8f },

        { "Slide",  -0.2f },
        { "Special2",  -1 },
        { "Stem",  3 },
    };
    /// <summary>
    /// Position offsets keyed by frame name rather than by layer name. The keys trackingeyeL,
    /// trackingeyeR, trackingmouth and FriendMouth are Start_Frame values used in Init. The other
    /// keys combine a colour word with Eye, Mouth or cage and do not appear as frames in Init. The
    /// eye keys come as L and R pairs for eight colours including Rainbow, while the Mouth and cage
    /// keys cover seven colours, with no Rainbow entry. FriendMouth here equals the OffSet the
    /// Friend state puts on its Mouth clip, (0, -0.122, -0.1).
    /// </summary>
    public static Dictionary<string, Vector3> OverrideOffset = new Dictionary<string, Vector3>
        {
            {"OrangeEyeL",  new Vector3(-0.31189f,0.001204f,0)},
            {"OrangeEyeR",  new Vector3(0.2848f,-0.015204f,0)},

            {"RedEyeL", new Vector3(-0.30247f,-0.01125f,0)},
            {"RedEyeR", new Vector3(0.2848f,-0.01683619f,0)},

            {"BlueEyeL" , new Vector3(-0.31777f,0.01271977f,0)},
            {"BlueEyeR"  , new Vector3(0.295f,-0.0015f,0)},

            {"GreenEyeL" , new Vector3(-0.30988f,-0.0085f,0)},
            {"GreenEyeR"  , new Vector3(0.287f,-0.03066f,0)},

            {"YellowEyeL"  , new Vector3(-0.29685f,-0.00816f,0)},
            {"YellowEyeR"  , new Vector3(0.29043f,-0.0229f,0)},

            {"RainbowEyeL"  , new Vector3(-0.29f,-0.0302f,0)},
            {"RainbowEyeR"  , new Vector3(0.28f,-0.0546f,0)},

            {"PinkEyeL" , new Vector3(-0.3434f,-0.01059f,0)},
            {"PinkEyeR"  , new Vector3(0.3247f,-0.00516f,0)},

            {"CyanEyeL"  , new Vector3(-0.31137f,0f,0)},
            {"CyanEyeR"  , new Vector3(0.2946f,-0.0276f,0)},

            {"trackingeyeR",new Vector3(0.2764f,-0.0207f,0)},
            {"trackingeyeL",new Vector3(-0.31f,-0.0064f,0)},
            {"trackingmouth",new Vector3(0,-0.06318f,0)},

            {"GreenMouth",new Vector3(0.01f,-0.059f,0)},
            {"BlueMouth",new Vector3(0.0051f,-0.0795f,0)},
            {"OrangeMouth",new Vector3(0,-0.07416f,0)},
            {"YellowMouth",new Vector3(-0.0051f,-0.08926f,0)},
            {"PinkMouth",new Vector3(0f,-0.1032f,0)},
            {"CyanMouth",new Vector3(0f,-0.1185f,0)},
            {"RedMouth",new Vector3(0f,-0.1032f,0)},
            {"FriendMouth",new Vector3(0f,-0.122f,-0.1f)},


            {"cagered",new Vector3(0,0.1361196f,0)},
            {"cageblue",new Vector3(0,0.1188633f,0)},
            {"cageyellow",new Vector3(0,0.1274912f,0)},
            {"cageorange",new Vector3(0,0.1361196f,0)},
            {"cagepink",new Vector3(0,0.1361196f,0)},
            {"cagecyan",new Vector3(0,0.1361196f,0)},
            {"cagegreen",new Vector3(0,0.0757215f,0)},
        };

    /// <summary>
    /// Default offsets per layer, keyed by clip Name. LeftEye, RightEye, Eyes and Slide use z -0.2
    /// and Mouth uses -0.1, while Shadow, Body, Inky and MiddleEye use z 0. The MiddleEye vector
    /// (0, -0.01453261, 0) is exactly the OffSet the FallControl state sets on its Eyes clip. The
    /// Shadow vector (0.2073, 0.037, 0) differs from the Shadow OffSet of the P-prefixed special
    /// states only in y: 0.037 against 0.094.
    /// </summary>
    public static Dictionary<string, Vector3> BaseOffsets = new Dictionary<string, Vector3>
        {
            {"LeftEye", new Vector3(-0.417f,0.4013f,-0.2f)},
            {"RightEye", new Vector3(0.414f,0.37685f,-0.2f)},
            {"Inky", Vector3.zero},
            {"Shadow", new Vector3(0.2073f,0.037f,0)},
            {"Body", new Vector3(0,0.132f,0)},

            {"Eyes", new Vector3(0f,0.74f,-0.2f)},
            {"Mouth", new Vector3(0,-0.2f,-0.1f)},
            {"Slide",new Vector3(0,0.002f,-0.2f)},
            {"MiddleEye",new Vector3(0,-0.01453261f,0)},
        };

    /// <summary>
    /// Frame names grouped in a shared list. Splat is the Start_Frame of the Bonus state's Overlay
    /// clip; the other two names are not used as frames anywhere in Init.
    /// </summary>
    public static List<string> ColoredPics = new List<string>
        {
            "GGSplat_R13",
            "GGSplat1",
            "Splat"
        };

    private static Action<Block> dr;

    /// <summary>
    /// Because this is an iterator, calling it only creates the enumerator; no definition exists
    /// until the first MoveNext, for example when Unity's StartCoroutine runs it up to its first
    /// yield. That first step builds the whole list, registers every entry and then yields, so
    /// Lookup is complete as soon as the first step returns. Running it fully a second time throws
    /// on the first State_Name already present.
    /// </summary>
    public static IEnumerator Init()
    {
        // Local list kept in declaration order. The order matters to the registration loop below,
        // which adds entries from top to bottom, so a repeated State_Name fails at the later copy.
        // The list also holds the Null state with an empty Children array.
        List<Animv2Def> animData = new List<Animv2Def>
        {
            #region Marshmallow
            new Animv2Def{ 
                // HeavyRock sets the override flag, leaves Anim empty and leaves Priority at 0.
                // Its two clips carry explicit OffSet values, while HeavyRock2 and HeavyRock3
                // below reuse the same frames with no OffSet at all.
                IsOveriding = true,
                Anim = string.Empty,
                State_Name = "HeavyRock",
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // Shadow sits at (0.4925, 0.1483, 0) and Body at (0, 0.2635, 0). Neither
                        // clip sets Depth; DepthLookup holds 11 for the Shadow name and 0 for
                        // Body.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "marshmallowshadow",
                        OffSet = new Vector3(0.4925f, 0.1483f, 0),
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "marshmallow",
                        OffSet = new Vector3(0, 0.2635f, 0),
                    }
                }
            },
            #endregion
            #region MarshmallowWall
            new Animv2Def{
                Anim = string.Empty,
                State_Name = "HeavyRock2",
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // HeavyRock2 differs from HeavyRock in three ways: it adds a clip named L2
                        // on the marshmallowL2 frame between Shadow and Body, it sets no clip
                        // offsets, and it leaves IsOveriding false.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "marshmallowshadow",
                    },
                    new Animv2Clip{
                        Name = "L2",
                        Anim = string.Empty,
                        Start_Frame = "marshmallowL2",
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "marshmallow",
                    }
                }
            },
            new Animv2Def{
                Anim = string.Empty,
                State_Name = "HeavyRock3",
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // HeavyRock3 repeats the HeavyRock2 layout but lists the L2-named clip
                        // twice. Its Children therefore hold four entries, two of which share the
                        // same Name and frame.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "marshmallowshadow",
                    },
                    new Animv2Clip{
                        Name = "L2",
                        Anim = string.Empty,
                        Start_Frame = "marshmallowL2",
                    },
                    new Animv2Clip{
                        Name = "L2",
                        Anim = string.Empty,
                        Start_Frame = "marshmallowL2",
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "marshmallow",
                    }
                }
            },
            #endregion
            #region Cherry Bomb
            new Animv2Def{ 
                IsOveriding = true,
                Anim = string.Empty,
                State_Name = "Bomb",
                Priority = 11,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // Bomb carries the highest Priority in Init, 11. Its layers set their own
                        // Depth: eyes -13, body -10, Counter -1 and shadow 6, while the stem
                        // leaves Depth unset. The body's y offset is written as the sum 0.17 +
                        // 0.0027, which equals 0.1727. The Counter clip has an empty Start_Frame.
                        Name = "cherrybomb",
                        Anim = string.Empty,
                        Start_Frame = "cherrybomb",
                        Depth = -10,
                        OffSet = new Vector3(0.0088f,0.17f+0.0027f,0)
                    },
                    new Animv2Clip{
                        Name = "cherrybombshadow",
                        Anim = string.Empty,
                        Start_Frame = "cherrybombshadow",
                        Depth = 6,
                        OffSet = new Vector3(0.3421f,0.0515f,0),
                    },
                    new Animv2Clip{
                        Name = "cherrybombEyes",
                        Anim = string.Empty,
                        Start_Frame = "cherrybombEyes",
                        Depth = -13,
                        OffSet = new Vector3(0.0301f,0.1325f,0),
                    },
                    new Animv2Clip{
                        Name = "cherrybombstem",
                        Anim = string.Empty,
                        Start_Frame = "cherrybombstem",
                        OffSet = new Vector3(0,0.7888f,0),
                    },
                    new Animv2Clip{
                        Name = "Counter",
                        Anim = string.Empty,
                        Start_Frame = "",
                        Depth = -1,
                        OffSet = new Vector3(-0.062f,0.125f,0),
                    }
                }
            },
            #endregion
            #region Birth
            new Animv2Def{ 
                Anim = "LvlUnlockBerth",
                State_Name = "Birth",
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // Birth uses the standard five-layer layout (Shadow, Body, LeftEye,
                        // RightEye, Mouth) with no per-clip offset, depth or animation. Its clips
                        // are identical to those of Falling and Default; only the LvlUnlockBerth
                        // root animation sets it apart.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "WattShadow",
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "Color_Body",
                    },
                    new Animv2Clip{
                        Name = "LeftEye",
                        Anim = string.Empty,
                        Start_Frame = "Color_EyeL",
                    },
                    new Animv2Clip{
                        Name = "RightEye",
                        Anim = string.Empty,
                        Start_Frame = "Color_EyeR",
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = string.Empty,
                        Start_Frame = "CM_Mouth",
                    }
                }
            },
            #endregion
            #region Special 0
            new Animv2Def{ 
                IsOveriding = true,
                Anim = "Friend",
                State_Name = "P1Vert",
                Priority = 10,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // P1Vert layers eight clips: the five body and face parts with fixed
                        // offsets, two halos on the SParrow animation, and a spinner on SpSpinR.
                        // The halos share x = 0 and face opposite ways: rotation 0 at y 0.5704567
                        // sits above rotation 180 at y 0.2221692, a vertical gap of 0.3482875.
                        // Body uses Depth -8, the face -9, the halos -7 and the spinner -6.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "WattShadow",
                        OffSet = new Vector3(0.2073f,0.094f,0)
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "Color_Special",
                        OffSet = new Vector3(0f,0.2898f,0),
                        Depth = -8
                    },
                    new Animv2Clip{
                        Name = "LeftEye",
                        Anim = string.Empty,
                        Start_Frame = "SpecialEyeLeft",
                        OffSet = new Vector3(-0.3547f,0.6967163f,0),
                        Depth = -9
                    },
                    new Animv2Clip{
                        Name = "RightEye",
                        Anim = string.Empty,
                        Start_Frame = "SpecialEyeRight",
                        OffSet = new Vector3(0.3828484f,0.7655501f,0),
                        Depth = -9
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = string.Empty,
                        Start_Frame = "SpecialMouth",
                        OffSet = new Vector3(0.05076f,0.4394f,-0.2f),
                        Depth = -9
                    },
                    new Animv2Clip{
                        Name = "Halo1",
                        Anim = "SParrow",
                        Start_Frame = "SParrowSingle",
                        OffSet = new Vector3(0f,0.5704567f,0),
                        Depth = -7,
                        Rotation = new Vector3(0, 0,0)
                    },
                    new Animv2Clip{
                        Name = "Halo2",
                        Anim = "SParrow",
                        Start_Frame = "SParrowSingle",
                        OffSet = new Vector3(0f,0.2221692f,0),
                        Depth = -7,
                        Rotation = new Vector3(0, 0,180)
                    },
                    new Animv2Clip{
                        Name = "SPSpinner1",
                        Anim = "SpSpinR",
                        Start_Frame = "SPspinClock",
                        OffSet = new Vector3(0,0.285f,0),
                        Depth = -6
                    }
                }
            },
            new Animv2Def{ 
                IsOveriding = true,
                Anim = "Friend",
                State_Name = "P1Horz",
                Priority = 10,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // P1Horz repeats P1Vert except for its two halos, which form a horizontal
                        // pair mirrored about x = 0. Halo1 sits at x -0.2743423 rotated 270 and
                        // Halo2 at x 0.2743423 rotated 90, both at y 0.2803054. The other six
                        // clips are identical, so edits to the shared face or spinner values have
                        // to be made in both entries.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "WattShadow",
                        OffSet = new Vector3(0.2073f,0.094f,0)
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "Color_Special",
                        OffSet = new Vector3(0f,0.2898f,0),
                        Depth = -8
                    },
                    new Animv2Clip{
                        Name = "LeftEye",
                        Anim = string.Empty,
                        Start_Frame = "SpecialEyeLeft",
                        OffSet = new Vector3(-0.3547f,0.6967163f,0),
                        Depth = -9
                    },
                    new Animv2Clip{
                        Name = "RightEye",
                        Anim = string.Empty,
                        Start_Frame = "SpecialEyeRight",
                        OffSet = new Vector3(0.3828484f,0.7655501f,0),
                        Depth = -9
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = string.Empty,
                        Start_Frame = "SpecialMouth",
                        OffSet = new Vector3(0.05076f,0.4394f,-0.2f),
                        Depth = -9
                    },
                    new Animv2Clip{
                        Name = "Halo1",
                        Anim = "SParrow",
                        Start_Frame = "SParrowSingle",
                        OffSet = new Vector3(-0.2743423f,0.2803054f,0),
                        Depth = -7,
                        Rotation = new Vector3(0,0,270)
                    },
                    new Animv2Clip{
                        Name = "Halo2",
                        Anim = "SParrow",
                        Start_Frame = "SParrowSingle",
                        OffSet = new Vector3(0.2743423f,0.2803054f,0),
                        Depth = -7,
                        Rotation = new Vector3(0, 0,90)
                    },
                    new Animv2Clip{
                        Name = "SPSpinner1",
                        Anim = "SpSpinR",
                        Start_Frame = "SPspinClock",
                        OffSet = new Vector3(0,0.285f,0),
                        Depth = -6
                    }
                }
            },
            #endregion
            #region Special
            new Animv2Def{ 
                IsOveriding = true,
                Anim = "Friend",
                State_Name = "P2",
                Priority = 10,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // P2 drops both eye clips and places four SParrow halos in mirrored pairs.
                        // One pair sits at x ±0.1952495, y 0.5092087 with rotations 45 and 315;
                        // the other at x ±0.1939689, y 0.268132 with rotations 135 and 225, so the
                        // four rotations step by 90 degrees. Its Mouth sits lower than in P1Vert,
                        // at y 0.3709821 against 0.4394. It adds a bombhelmet clip at Depth -10,
                        // one below the Mouth's -9.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "WattShadow",
                        OffSet = new Vector3(0.2073f,0.094f,0)
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "Color_Special",
                        OffSet = new Vector3(0f,0.2898f,0),
                        Depth = -8
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = string.Empty,
                        Start_Frame = "SpecialMouth",
                        OffSet = new Vector3(0.05076f,0.3709821f,-0.2f),
                        Depth = -9
                    },
                    new Animv2Clip{
                        Name = "Halo1",
                        Anim = "SParrow",
                        Start_Frame = "SParrowSingle",
                        OffSet = new Vector3(0.1952495f,0.5092087f,0),
                        Depth = -7,
                        Rotation = new Vector3(0, 0,45)
                    },
                    new Animv2Clip{
                        Name = "Halo2",
                        Anim = "SParrow",
                        Start_Frame = "SParrowSingle",
                        OffSet = new Vector3(-0.1952495f,0.5092087f,0),
                        Depth = -7,
                        Rotation = new Vector3(0, 0,315)
                    },
                    new Animv2Clip{
                        Name = "Halo3",
                        Anim = "SParrow",
                        Start_Frame = "SParrowSingle",
                        OffSet =new Vector3(0.1939689f,0.268132f,0),
                        Depth = -7,
                        Rotation = new Vector3(0,0,135)
                    },
                    new Animv2Clip{
                        Name = "Halo4",
                        Anim = "SParrow",
                        Start_Frame = "SParrowSingle",
                        OffSet = new Vector3(-0.1939689f,0.268132f,0),
                        Depth = -7,
                        Rotation = new Vector3(0, 0,225)
                    },
                    new Animv2Clip{
                        Name = "SPSpinner1",
                        Anim = "SpSpinR",
                        Start_Frame = "SPspinClock",
                        OffSet = new Vector3(0,0.285f,0),
                        Depth = -6
                    },
                    new Animv2Clip{
                        Name = "bombhelmet",
                        Anim = "",
                        Start_Frame = "bombhelmet",
                        OffSet = new Vector3(-0.07f , 0.775756f,0),
                        Depth = -10,
                    }
                }
            },
            new Animv2Def{ 
                IsOveriding = true,
                Anim = "Friend",
                State_Name = "P3",
                Priority = 10,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // P3 combines the halos of the two P1 states. Halo1 and Halo3 match
                        // P1Vert's vertical pair at rotations 0 and 180, and Halo2 and Halo4 match
                        // P1Horz's horizontal pair at 270 and 90. Its eye clips use Depth -10
                        // rather than the -9 of the P1 states. It adds two Unicorn-named clips, at
                        // y 0.9233411 with Depth -9 and at y 1.397621 with Depth -10.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "WattShadow",
                        OffSet = new Vector3(0.2073f,0.094f,0)
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "Color_Special",
                        OffSet = new Vector3(0f,0.2898f,0),
                        Depth = -8
                    },
                    new Animv2Clip{
                        Name = "LeftEye",
                        Anim = string.Empty,
                        Start_Frame = "SpecialEyeLeft",
                        OffSet = new Vector3(-0.3547f,0.6967163f,0),
                        Depth = -10
                    },
                    new Animv2Clip{
                        Name = "RightEye",
                        Anim = string.Empty,
                        Start_Frame = "SpecialEyeRight",
                        OffSet = new Vector3(0.3828484f,0.7655501f,0),
                        Depth = -10
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = string.Empty,
                        Start_Frame = "SpecialMouth",
                        OffSet = new Vector3(0.05076f,0.4394f,-0.2f),
                        Depth = -9
                    },
                    new Animv2Clip{
                        Name = "Halo1",
                        Anim = "SParrow",
                        Start_Frame = "SParrowSingle",
                        OffSet = new Vector3(0f,0.5704567f,0),
                        Depth = -7,
                        Rotation = new Vector3(0, 0,0)
                    },
                    new Animv2Clip{
                        Name = "Halo2",
                        Anim = "SParrow",
                        Start_Frame = "SParrowSingle",
                        OffSet = new Vector3(-0.2743423f,0.2803054f,0),
                        Depth = -7,
                        Rotation = new Vector3(0, 0,270)
                    },
                    new Animv2Clip{
                        Name = "Halo3",
                        Anim = "SParrow",
                        Start_Frame = "SParrowSingle",
                        OffSet =new Vector3(0f,0.2221692f,0),
                        Depth = -7,
                        Rotation = new Vector3(0,0,180)
                    },
                    new Animv2Clip{
                        Name = "Halo4",
                        Anim = "SParrow",
                        Start_Frame = "SParrowSingle",
                        OffSet = new Vector3(0.2743423f,0.2803054f,0),
                        Depth = -7,
                        Rotation = new Vector3(0, 0,90)
                    },
                    new Animv2Clip{
                        Name = "SPSpinner1",
                        Anim = "SpSpinR",
                        Start_Frame = "SPspinClock",
                        OffSet = new Vector3(0,0.285f,0),
                        Depth = -6
                    },
                    new Animv2Clip{
                        Name = "Unicorn1",
                        Anim = "",
                        Start_Frame = "unicorn1",
                        OffSet = new Vector3(0.018086f,0.9233411f,0),
                        Depth = -9
                    },
                    new Animv2Clip{
                        Name = "Unicorn2",
                        Anim = "",
                        Start_Frame = "unicorn2",
                        OffSet = new Vector3(0.1062451f,1.397621f,0),
                        Depth = -10
                    }
                }
            },
            #endregion

            #region Jelly Goodness
            new Animv2Def
            {
                Anim = "LvlUnlockBerth",
                State_Name = "JellyGoodness1",
                Priority = 9,
                IsOveriding = true,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // JellyGoodness1 uses the donutx2 body frame under LvlUnlockBerth. Eyes
                        // sit at Depth -11, one below the body's -10. The shadow has its own
                        // offset of (0.3771, 0.1595, 0) and no Depth.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "donutshadow",
                        OffSet = new Vector3(0.3771f,0.1595f,0)
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "donutx2",
                        Depth = -10,
                    },
                    new Animv2Clip{
                        Name = "Eyes",
                        Anim = "",
                        Start_Frame = "donuteyes",
                        Depth = -11,
                        OffSet = new Vector3(0.01381f,0.2809f,0)
                    }
                }
            },
            new Animv2Def
            {
                Anim = "LvlUnlockBerth",
                State_Name = "JellyGoodness2",
                Priority = 9,
                IsOveriding = true,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // Identical to JellyGoodness1 apart from State_Name and the donutx3 body
                        // frame. The shadow and eye offsets here have to be kept in step with the
                        // other three JellyGoodness entries.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "donutshadow",
                        OffSet = new Vector3(0.3771f,0.1595f,0)
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "donutx3",
                        Depth = -10,
                    },
                    new Animv2Clip{
                        Name = "Eyes",
                        Anim = "",
                        Start_Frame = "donuteyes",
                        Depth = -11,
                        OffSet = new Vector3(0.01381f,0.2809f,0)
                    }
                }
            },
            new Animv2Def
            {
                Anim = "DonutIdle",
                State_Name = "JellyGoodnessIdle1",
                Priority = 9,
                IsOveriding = true,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // Same clips as JellyGoodness1, with the donutx2 body frame, but under the
                        // DonutIdle root animation instead of LvlUnlockBerth.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "donutshadow",
                        OffSet = new Vector3(0.3771f,0.1595f,0)
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "donutx2",
                        Depth = -10,
                    },
                    new Animv2Clip{
                        Name = "Eyes",
                        Anim = "",
                        Start_Frame = "donuteyes",
                        Depth = -11,
                        OffSet = new Vector3(0.01381f,0.2809f,0)
                    }
                }
            },
            new Animv2Def
            {
                Anim = "DonutIdle",
                State_Name = "JellyGoodnessIdle2",
                Priority = 9,
                IsOveriding = true,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // Same clips as JellyGoodness2, with the donutx3 body frame, under
                        // DonutIdle. Together the four JellyGoodness entries cover two body frames
                        // crossed with two root animations, all at Priority 9.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "donutshadow",
                        OffSet = new Vector3(0.3771f,0.1595f,0)
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "donutx3",
                        Depth = -10,
                    },
                    new Animv2Clip{
                        Name = "Eyes",
                        Anim = "",
                        Start_Frame = "donuteyes",
                        Depth = -11,
                        OffSet = new Vector3(0.01381f,0.2809f,0)
                    }
                }
            },
            #endregion
            #region Special Wild
            new Animv2Def{ 
                Anim = "Body_Pop",
                State_Name = "SpecialFriends",
                Delay = 1,
                Priority = 10,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // SpecialFriends and SpecialTracking differ only in the Eyes frame:
                        // SpecialEyesFriend against SpecialEyesTracking. Both set the state Delay
                        // to 1 and Priority to 10 without the override flag. Both place Body at
                        // (0, 0.2328, 0) rather than the 0.2898 the P-prefixed states use for the
                        // same Color_Special frame.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "WattShadow",
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "Color_Special",
                        OffSet = new Vector3(0,0.2328f,0)
                    },
                    new Animv2Clip{
                        Name = "Eyes",
                        Anim = string.Empty,
                        Start_Frame = "SpecialEyesFriend",
                    }
                }
            },
            new Animv2Def{ 
                Anim = "Body_Pop",
                State_Name = "SpecialTracking",
                Delay = 1,
                Priority = 10,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // Tracking counterpart of the entry above. Its Shadow and Eyes clips carry
                        // no OffSet, and BaseOffsets does hold Shadow and Eyes keys.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "WattShadow",
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "Color_Special",
                        OffSet = new Vector3(0,0.2328f,0)
                    },
                    new Animv2Clip{
                        Name = "Eyes",
                        Anim = string.Empty,
                        Start_Frame = "SpecialEyesTracking",
                    }
                }
            },
            #endregion
            #region Cage
            new Animv2Def{ 
                Anim = string.Empty,
                IsOveriding = true,
                State_Name = "Cage",
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // Cage uses its own layer names, EyeL, EyeR and Jar, rather than LeftEye
                        // and RightEye. DepthLookup and BaseOffsets have no entries for these
                        // names, and each of these clips sets Depth and OffSet itself. Shadow
                        // takes the cageback frame at Depth 20, the highest in the entry, while
                        // Jar sits at -1 and the eyes at -2.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "cageback",
                        Depth = 20,
                        OffSet = new Vector3(0.304934f,0.00369215f,0)
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "cage_color",
                    },
                    new Animv2Clip{
                        Name = "EyeL",
                        Anim = string.Empty,
                        Start_Frame = "cageeyeL",
                        Depth = -2,
                        OffSet = new Vector3(-0.1873189f,0.03537726f,0)
                    },
                    new Animv2Clip{
                        Name = "EyeR",
                        Anim = string.Empty,
                        Start_Frame = "cageeyeR",
                        Depth = -2,
                        OffSet = new Vector3(0.2225463f,-0.08119202f,0)
                    },
                    new Animv2Clip{
                        Name = "Jar",
                        Anim = string.Empty,
                        Start_Frame = "cagefront",
                        Depth = -1,
                        OffSet = new Vector3(0,0.177788f,0)
                    },
                }
            },
            #endregion
            #region Tutorial
            new Animv2Def{ 
                Anim = string.Empty,
                State_Name = "Falling",
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // Falling opens the tutorial group with the plain five-layer clips and an
                        // empty root animation.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "WattShadow",
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "Color_Body",
                    },
                    new Animv2Clip{
                        Name = "LeftEye",
                        Anim = string.Empty,
                        Start_Frame = "Color_EyeL",
                    },
                    new Animv2Clip{
                        Name = "RightEye",
                        Anim = string.Empty,
                        Start_Frame = "Color_EyeR",
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = string.Empty,
                        Start_Frame = "CM_Mouth",
                    }
                }
            },
            new Animv2Def{
                Anim = "PilsburyDB",
                State_Name = "FallControl",
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // FallControl replaces the two eye clips with one Eyes clip on a
                        // closed-eyes frame. Eyes and Mouth run the Float animation, while Shadow
                        // and Body have no clip animation. The Mouth frame FriendMouth also has an
                        // OverrideOffset entry, and the Eyes OffSet equals the MiddleEye vector in
                        // BaseOffsets.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "WattShadow",
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "Color_Body",
                    },
                    new Animv2Clip{
                        Name = "Eyes",
                        Anim = "Float",
                        Start_Frame = "Color_EyesClosed",
                        OffSet = new Vector3(0,-0.01453261f,0)
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = "Float",
                        Start_Frame = "FriendMouth",
                    }
                }
            },
            new Animv2Def{ 
                Anim = "Idle3",
                State_Name = "Tracking",
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // Tracking and RainbowTracking share frames and the Idle3 root animation.
                        // The only difference is that Tracking runs the Shaboigan animation on
                        // both eye clips, while RainbowTracking leaves them empty. All three
                        // tracking frames used here have OverrideOffset entries.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "WattShadow",
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "Color_Body",
                    },
                    new Animv2Clip{
                        Name = "LeftEye",
                        Anim = "Shaboigan",
                        Start_Frame = "trackingeyeL",
                    },
                    new Animv2Clip{
                        Name = "RightEye",
                        Anim = "Shaboigan",
                        Start_Frame = "trackingeyeR",
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = string.Empty,
                        Start_Frame = "trackingmouth",
                    }
                }
            },
            new Animv2Def{ 
                Anim = "Idle3",
                State_Name = "RainbowTracking",
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // Unlike Tracking, the eye clips here carry no animation. OverrideOffset
                        // still gives trackingeyeL (-0.31, -0.0064, 0) and trackingeyeR (0.2764,
                        // -0.0207, 0) for these frames.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "WattShadow",
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "Color_Body",
                    },
                    new Animv2Clip{
                        Name = "LeftEye",
                        Anim = string.Empty,
                        Start_Frame = "trackingeyeL",
                    },
                    new Animv2Clip{
                        Name = "RightEye",
                        Anim = string.Empty,
                        Start_Frame = "trackingeyeR",
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = string.Empty,
                        Start_Frame = "trackingmouth",
                    }
                }
            },
            #endregion
            #region Intro
            new Animv2Def{ 
                Anim = "0Idle",
                State_Name = "Waiting",
                ReEvaluateAnim = true,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // Waiting is the only definition with ReEvaluateAnim set. It inserts a
                        // MiddleEye clip with an empty Start_Frame between the two eyes. LeftEye,
                        // MiddleEye and RightEye each get a per-clip Delay of 0.1, while Shadow,
                        // Body and Mouth get none.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "WattShadow",
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "Color_Body",
                    },
                    new Animv2Clip{
                        Name = "LeftEye",
                        Anim = string.Empty,
                        Start_Frame = "Color_EyeL",
                        Delay = 0.1f
                    },
                    new Animv2Clip{
                        Name = "MiddleEye",
                        Anim = string.Empty,
                        Start_Frame = "",
                        Delay = 0.1f
                    },
                    new Animv2Clip{
                        Name = "RightEye",
                        Anim = string.Empty,
                        Start_Frame = "Color_EyeR",
                        Delay = 0.1f
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = string.Empty,
                        Start_Frame = "CM_Mouth",
                    }
                }
            },
            new Animv2Def{ 
                Anim = "BirthStop",
                State_Name = "Bounce0",
                Priority = 1,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // Bounce0, Bounce2 and Bounce1 share the plain five-layer clips and differ
                        // only in root animation and Priority. Priority rises as 1, 2 and 3 in the
                        // order Bounce0, Bounce2, Bounce1, not in the order of the digits in their
                        // names.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "WattShadow",
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "Color_Body",
                    },
                    new Animv2Clip{
                        Name = "LeftEye",
                        Anim = string.Empty,
                        Start_Frame = "Color_EyeL"
                    },
                    new Animv2Clip{
                        Name = "RightEye",
                        Anim = string.Empty,
                        Start_Frame = "Color_EyeR"
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = string.Empty,
                        Start_Frame = "CM_Mouth"
                    }
                }
            },
            new Animv2Def{ 
                Anim = "SlamWiggle",
                State_Name = "Bounce2",
                Priority = 2,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // Bounce2 runs SlamWiggle at Priority 2, between Bounce0 at 1 and Bounce1
                        // at 3.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "WattShadow",
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "Color_Body",
                    },
                    new Animv2Clip{
                        Name = "LeftEye",
                        Anim = string.Empty,
                        Start_Frame = "Color_EyeL"
                    },
                    new Animv2Clip{
                        Name = "RightEye",
                        Anim = string.Empty,
                        Start_Frame = "Color_EyeR"
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = string.Empty,
                        Start_Frame = "CM_Mouth"
                    }
                }
            },
            new Animv2Def{ 
                Anim = "BirthStop2",
                State_Name = "Bounce1",
                Priority = 3,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // Bounce1 runs BirthStop2 and has the highest Priority of the three bounce
                        // states, 3.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "WattShadow",
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "Color_Body",
                    },
                    new Animv2Clip{
                        Name = "LeftEye",
                        Anim = string.Empty,
                        Start_Frame = "Color_EyeL"
                    },
                    new Animv2Clip{
                        Name = "RightEye",
                        Anim = string.Empty,
                        Start_Frame = "Color_EyeR"
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = string.Empty,
                        Start_Frame = "CM_Mouth"
                    }
                }
            },
            new Animv2Def{ 
                Anim = "Body_Pop",
                State_Name = "Bonus",
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // Bonus has no body layers: only an Overlay on the Splat frame, which is
                        // listed in ColoredPics, and a Mult clip with an empty frame. Both set
                        // LayerIDMinusOne to -1 and use Depth 464 and 462. These are above
                        // gridspace's 100 and the Smore shadow's 70, and below BlackHole's 500 and
                        // 501.
                        Name = "Overlay",
                        Anim = string.Empty,
                        Start_Frame = "Splat",
                        Depth = 464,
                        OffSet = new Vector3(0,0.04947f,0),
                        LayerIDMinusOne = -1
                    },
                    new Animv2Clip{
                        Name = "Mult",
                        Anim = string.Empty,
                        Start_Frame = "",
                        Depth = 462,
                        OffSet = new Vector3(0,0.1031f,0),
                        LayerIDMinusOne = -1
                    }
                }
            },
            new Animv2Def{ 
                Anim = "Idle2",
                State_Name = "Friend",
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // Friend runs Idle2 with the FriendEyeL, FriendEyeR and FriendMouth
                        // frames. Each clip has an explicit OffSet whose z matches BaseOffsets for
                        // the same layer: -0.2 for the eyes and -0.1 for the mouth. The Mouth
                        // OffSet equals the FriendMouth entry in OverrideOffset.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "WattShadow",
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "Color_Body",
                    },
                    new Animv2Clip{
                        Name = "LeftEye",
                        Anim = string.Empty,
                        Start_Frame = "FriendEyeL",
                        OffSet = new Vector3(-0.2923f,-0.0038f,-0.2f)
                    },
                    new Animv2Clip{
                        Name = "RightEye",
                        Anim = string.Empty,
                        Start_Frame = "FriendEyeR",
                        OffSet = new Vector3(0.2737f,-0.0205f,-0.2f)
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = string.Empty,
                        Start_Frame = "FriendMouth",
                        OffSet = new Vector3(0,-0.122f,-0.1f)
                    }
                }
            },
            new Animv2Def
            {
                Anim = "BombDestroy",
                State_Name = "BombDestroy",
                Children = new Animv2Clip[]
                {
                    new Animv2Clip{
                        // BombDestroy lists only four layers, with no Shadow, in the order
                        // LeftEye, RightEye, Body, Mouth. Its root animation name is the same as
                        // its State_Name.
                        Name = "LeftEye",
                        Anim = string.Empty,
                        Start_Frame = "Color_EyeL"
                    },
                    new Animv2Clip{
                        Name = "RightEye",
                        Anim = string.Empty,
                        Start_Frame = "Color_EyeR",
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "Color_Body"
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = string.Empty,
                        Start_Frame = "CM_Mouth"
                    }
                }
            },
            new Animv2Def{ 
                Anim = "Body_Pop",
                State_Name = "BombTack",
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // BombTack also omits Shadow. It orders its layers Body, LeftEye,
                        // RightEye, Mouth and runs them under the Body_Pop animation.
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "Color_Body"
                    },
                    new Animv2Clip{
                        Name = "LeftEye",
                        Anim = string.Empty,
                        Start_Frame = "Color_EyeL"
                    },
                    new Animv2Clip{
                        Name = "RightEye",
                        Anim = string.Empty,
                        Start_Frame = "Color_EyeR"
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = string.Empty,
                        Start_Frame = "CM_Mouth"
                    }
                }
            },
            #endregion
            #region Inky
            new Animv2Def{ 
                IsOveriding = true,
                Anim = string.Empty,
                State_Name = "InkyImpact",
                Priority = 1,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // InkyImpact adds an Inky layer on the blob frame between Shadow and Body.
                        // Shadow and Inky both run FailedImpact and Body runs FailedSquish, while
                        // the face parts have no clip animation. DepthLookup gives Inky -6, the
                        // most negative value in that table.
                        Name = "Shadow",
                        Anim = "FailedImpact",
                        Start_Frame = "WattShadow"
                    },
                    new Animv2Clip{
                        Name = "Inky",
                        Anim = "FailedImpact",
                        Start_Frame = "blob"
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = "FailedSquish",
                        Start_Frame = "Color_Body"
                    },
                    new Animv2Clip{
                        Name = "LeftEye",
                        Anim = string.Empty,
                        Start_Frame = "Color_EyeL"
                    },
                    new Animv2Clip{
                        Name = "RightEye",
                        Anim = string.Empty,
                        Start_Frame = "Color_EyeR"
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = string.Empty,
                        Start_Frame = "CM_Mouth"
                    }
                }
            },
            new Animv2Def{ 
                Anim = "SmoreIdle",
                State_Name = "InkyIdle",
                Priority = 1,
                IsOveriding = true,
                AnimationStateDependant = true,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // InkyIdle introduces the Smore layout that InkyBirth, InkySpit, InkyRoar
                        // and InkyInfectSpit reuse with the same offsets: Shadow at Depth 70, Body
                        // at -15, TopClosed and TopOpen at -16, and Mouth at -17. Here only
                        // TopClosed sets IsParentOffset. TopOpen and Mouth have empty frames,
                        // whereas InkySpit and InkyRoar fill them with smoretopopen and smoremaw.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "smoreshadow",
                        Depth = 70,
                        OffSet = new Vector3(0.8507063f,0.4110041f,0),
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "smorebottom",
                        Depth = -15,
                        OffSet = new Vector3(0.02442217f,0.06145597f,0),
                    },
                    new Animv2Clip{
                        Name = "TopClosed",
                        Anim = string.Empty,
                        Start_Frame = "smoretopclosed",
                        Depth = -16,
                        OffSet = new Vector3(0.07607508f,0.7152703f,0),
                        IsParentOffset = true
                    },
                    new Animv2Clip{
                        Name = "TopOpen",
                        Anim = string.Empty,
                        Start_Frame = "",
                        Depth = -16,
                        OffSet = new Vector3(0.02959323f,1.127487f,0)
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = string.Empty,
                        Start_Frame = "",
                        Depth = -17,
                        OffSet = new Vector3(-0.008310556f,0.4281507f,0),
                    }
                }
            },
            new Animv2Def{ 
                Anim = "SmoreBirth",
                State_Name = "InkyBirth",
                Priority = 1,
                IsOveriding = true,
                AnimationStateDependant = true,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // InkyBirth keeps only the first three Smore layers (Shadow, Body,
                        // TopClosed) under the SmoreBirth root animation. None of them sets
                        // IsParentOffset.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "smoreshadow",
                        Depth = 70,
                        OffSet = new Vector3(0.8507063f,0.4110041f,0),
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "smorebottom",
                        Depth = -15,
                        OffSet = new Vector3(0.02442217f,0.06145597f,0),
                    },
                    new Animv2Clip{
                        Name = "TopClosed",
                        Anim = string.Empty,
                        Start_Frame = "smoretopclosed",
                        Depth = -16,
                        OffSet = new Vector3(0.07607508f,0.7152703f,0),
                    }
                }
            },
            new Animv2Def{ 
                Anim = string.Empty,
                IsOveriding = true,
                State_Name = "InkyFrozen",
                Priority = 0,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // InkyFrozen uses the blob and blobshadow frames rather than the Smore
                        // set, runs Float on both eyes, and lists RightEye before LeftEye. Its
                        // Frozen clip carries the InkyIced animation with an empty Start_Frame at
                        // Depth -1.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "blobshadow"
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "blob"
                    },
                    new Animv2Clip{
                        Name = "RightEye",
                        Anim = "Float",
                        Start_Frame = "FailedEyeRight"
                    },
                    new Animv2Clip{
                        Name = "LeftEye",
                        Anim = "Float",
                        Start_Frame = "FailedEyeLeft"
                    },
                    new Animv2Clip{
                        Name = "Frozen",
                        Anim = "InkyIced",
                        Start_Frame = string.Empty,
                        Depth = -1,
                        OffSet = new Vector3(0,0.1346955f,0)
                    }
                }
            },
            new Animv2Def{ 
                IsOveriding = true,
                Anim = "SmoreSpit",
                State_Name = "InkySpit",
                Event = SpawnSpit,
                Priority = 1,
                AnimationStateDependant = true,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // InkySpit is the only state with an Event, set to SpawnSpit. Every clip
                        // except Body sets IsParentOffset, the same pattern as InkyRoar, and
                        // TopOpen and Mouth have real frames, unlike in InkyIdle. A change to
                        // these Smore offsets has to be repeated across all five entries that
                        // share them.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "smoreshadow",
                        Depth = 70,
                        OffSet = new Vector3(0.8507063f,0.4110041f,0),
                        IsParentOffset = true
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "smorebottom",
                        Depth = -15,
                        OffSet = new Vector3(0.02442217f,0.06145597f,0),
                    },
                    new Animv2Clip{
                        Name = "TopClosed",
                        Anim = string.Empty,
                        Start_Frame = "smoretopclosed",
                        Depth = -16,
                        OffSet = new Vector3(0.07607508f,0.7152703f,0),
                        IsParentOffset = true
                    },
                    new Animv2Clip{
                        Name = "TopOpen",
                        Anim = string.Empty,
                        Start_Frame = "smoretopopen",
                        Depth = -16,
                        OffSet = new Vector3(0.02959323f,1.127487f,0),
                        IsParentOffset = true
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = string.Empty,
                        Start_Frame = "smoremaw",
                        Depth = -17,
                        OffSet = new Vector3(-0.008310556f,0.4281507f,0),
                        IsParentOffset = true
                    }
                }
            },
            new Animv2Def{ 
                IsOveriding = true,
                Anim = "SmoreRoar",
                State_Name = "InkyRoar",
                Priority = 1,
                AnimationStateDependant = true,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // InkyRoar matches InkySpit clip for clip, including IsParentOffset on
                        // every clip but Body. It differs only in using the SmoreRoar animation
                        // and having no Event.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "smoreshadow",
                        Depth = 70,
                        OffSet = new Vector3(0.8507063f,0.4110041f,0),
                        IsParentOffset = true
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "smorebottom",
                        Depth = -15,
                        OffSet = new Vector3(0.02442217f,0.06145597f,0),
                    },
                    new Animv2Clip{
                        Name = "TopClosed",
                        Anim = string.Empty,
                        Start_Frame = "smoretopclosed",
                        Depth = -16,
                        OffSet = new Vector3(0.07607508f,0.7152703f,0),
                        IsParentOffset = true
                    },
                    new Animv2Clip{
                        Name = "TopOpen",
                        Anim = string.Empty,
                        Start_Frame = "smoretopopen",
                        Depth = -16,
                        OffSet = new Vector3(0.02959323f,1.127487f,0),
                        IsParentOffset = true
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = string.Empty,
                        Start_Frame = "smoremaw",
                        Depth = -17,
                        OffSet = new Vector3(-0.008310556f,0.4281507f,0),
                        IsParentOffset = true
                    }
                }
            },
            new Animv2Def{ 
                IsOveriding = true,
                Anim = string.Empty,
                State_Name = "InkyInfect",
                Priority = 0,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // InkyInfect pairs a blobshadow shadow with the plain coloured body and
                        // face frames. It runs BeGone on Body only, at Priority 0.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "blobshadow"
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = "BeGone",
                        Start_Frame = "Color_Body"
                    },
                    new Animv2Clip{
                        Name = "LeftEye",
                        Anim = string.Empty,
                        Start_Frame = "Color_EyeL"
                    },
                    new Animv2Clip{
                        Name = "RightEye",
                        Anim = string.Empty,
                        Start_Frame = "Color_EyeR"
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = string.Empty,
                        Start_Frame = "CM_Mouth"
                    }
                }
            },
            new Animv2Def{ 
                IsOveriding = true,
                Anim = string.Empty,
                State_Name = "InkyInfectSpit",
                Priority = 1,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // InkyInfectSpit copies the InkyIdle layers but sets no root animation, no
                        // IsParentOffset and no AnimationStateDependant. It puts Mouth at Depth
                        // -16, level with the top layers, where the other Smore entries use -17.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "smoreshadow",
                        Depth = 70,
                        OffSet = new Vector3(0.8507063f,0.4110041f,0),
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "smorebottom",
                        Depth = -15,
                        OffSet = new Vector3(0.02442217f,0.06145597f,0),
                    },
                    new Animv2Clip{
                        Name = "TopClosed",
                        Anim = string.Empty,
                        Start_Frame = "smoretopclosed",
                        Depth = -16,
                        OffSet = new Vector3(0.07607508f,0.7152703f,0),
                    },
                    new Animv2Clip{
                        Name = "TopOpen",
                        Anim = string.Empty,
                        Start_Frame = "",
                        Depth = -16,
                        OffSet = new Vector3(0.02959323f,1.127487f,0)
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = string.Empty,
                        Start_Frame = "",
                        Depth = -16,
                        OffSet = new Vector3(-0.008310556f,0.4281507f,0)
                    }
                }
            },
            #endregion
            #region Mussel
            new Animv2Def{ 
                IsOveriding = true,
                Anim = "MarshmallowTrans",
                State_Name = "InkyTakeOver",
                Priority = 1,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // InkyTakeOver reuses HeavyRock's frames and Body offset under the
                        // MarshmallowTrans animation. Its Shadow offset, (0.4348, 0.0425, 0),
                        // differs from HeavyRock's (0.4925, 0.1483, 0).
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "marshmallowshadow",
                        OffSet = new Vector3(0.4348f,0.0425f,0),
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "marshmallow",
                        OffSet = new Vector3(0,0.2635f,0),
                    }
                }
            },
            #endregion
            #region Default
            new Animv2Def
            { 
                Anim = "Body_Pop",
                State_Name = "Default",
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // Default carries the plain five-layer clips under Body_Pop. The Null
                        // entry after it uses the same animation with an empty Children array, so
                        // a loop over that state's Children runs zero times.
                        Name = "Shadow",
                        Anim = string.Empty,
                        Start_Frame = "WattShadow",
                    },
                    new Animv2Clip{
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "Color_Body",
                    },
                    new Animv2Clip{
                        Name = "LeftEye",
                        Anim = string.Empty,
                        Start_Frame = "Color_EyeL"
                    },
                    new Animv2Clip{
                        Name = "RightEye",
                        Anim = string.Empty,
                        Start_Frame = "Color_EyeR"
                    },
                    new Animv2Clip{
                        Name = "Mouth",
                        Anim = string.Empty,
                        Start_Frame = "CM_Mouth"
                    }
                }
            },
            new Animv2Def
            { 
                Anim = "Body_Pop",
                State_Name = "Null",
                Children = new Animv2Clip[]{}
            },
            #endregion
            #region Stove
            new Animv2Def{ 
                Anim = string.Empty,
                State_Name = "BlackHole",
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // BlackHole's Body and Eye clips use Depth 500 and 501; 501 is the highest
                        // depth in Init, and 500 is shared with Env. Both clips set
                        // LayerIDMinusOne to -1, as Bonus and Env do. The Eye clip names
                        // StoveHotness as both its animation and its starting frame.
                        Name = "Body",
                        Anim = string.Empty,
                        Start_Frame = "stove",
                        Depth = 500,
                        OffSet = new Vector3(0,0.0617f,0),
                        LayerIDMinusOne = -1
                    },
                    new Animv2Clip{
                        Name = "Eye",
                        Anim = "StoveHotness",
                        Start_Frame = "StoveHotness",
                        Depth = 501,
                        OffSet = new Vector3(0.0073452f,0.124949f,0),
                        LayerIDMinusOne = -1
                    }
                }
            }, 
            #endregion
            #region Stove_NoBG
            new Animv2Def{ 
                Anim = string.Empty,
                State_Name = "gridspace",
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // gridspace has a single GridSpace clip at Depth 100 and, unlike
                        // BlackHole, leaves LayerIDMinusOne at its default.
                        Name = "GridSpace",
                        Anim = string.Empty,
                        Start_Frame = "gridspace",
                        Depth = 100,
                    }
                }
            },
            new Animv2Def
            {
                Anim = string.Empty,
                State_Name = "Env",
                IsOveriding = true,
                Children = new Animv2Clip[]{
                    new Animv2Clip{
                        // Env sets the override flag and holds one Env clip with an empty frame at
                        // Depth 500, the same depth as BlackHole's Body, offset to y 0.1361.
                        Name = "Env",
                        Anim = string.Empty,
                        Start_Frame = "",
                        Depth = 500,
                        OffSet = new Vector3(0,0.1361f,0),
                        LayerIDMinusOne = -1
                    }
                }
            },
            #endregion
        };

        // Registration walks the list in order and inserts each definition keyed by its
        // State_Name.
        foreach (Animv2Def item in animData)
        {
            // Add is used rather than the indexer, so a repeated State_Name raises
            // ArgumentException instead of replacing the earlier entry. Because Lookup is static
            // and never cleared here, running Init again fails on the very first entry, HeavyRock.
            Lookup.Add(item.State_Name, item);
        }
        // The only yield, reached after all the work is done. Unity treats a yielded int like null
        // and resumes on a later frame, after which the iterator ends.
        yield return 0;
    }
    /// <summary>
    /// Callback stored in the InkySpit definition's Event. It does nothing for a null Block or
    /// outside the Play state. Otherwise it creates a spit object aimed at a random point in the
    /// grid, plays the SmoreSpit sound and spawns a SmoreSpit particle at the block.
    /// </summary>
    private static void SpawnSpit(Block Block)
    {
        // This guard runs before any use of Block.transform below; a null block returns with no
        // object, sound or particle created.
        if (Block == null) return;
        // Spawning happens only while Spawner.GameOverStage equals GameState.Play; in any other
        // stage the call creates nothing.
        if (Spawner.GameOverStage == GameState.Play)
        {
            // Loads the Defaults/Spit asset from a Resources folder and instantiates a copy. With
            // this single-argument Instantiate, the copy takes the asset's own position and
            // rotation, not the block's.
            GameObject Spit = UnityEngine.Object.Instantiate(Resources.Load("Defaults/Spit")) as GameObject;
            // Takes the block's x and y with z fixed at -0.3. Only the particle call at the end
            // uses this vector; the spit object does not.
            Vector3 spawnPos = new Vector3(Block.transform.position.x, Block.transform.position.y, -0.3f);
            // Picks the target with Unity's float Random.Range, which includes both ends, giving x
            // in [2, GRID_WIDTH - 2] and y in [2, GRID_HEIGHT - 2] at z -5. For a grid 10 wide,
            // the x target lands anywhere from 2 to 8. GetComponent expects the instantiated
            // object to carry a MovingSpit component.
            Spit.GetComponent<MovingSpit>().endPos = new Vector3(UnityEngine.Random.Range(2f, Gridv2.Grid.GRID_WIDTH - 2f), UnityEngine.Random.Range(2f, Gridv2.Grid.GRID_HEIGHT - 2f), -5);
            // Passes the spit object and a value of 2 to TimedObject.Create, the same value used
            // for the particle below.
            TimedObject.Create(2f, Spit);
            // Plays the SmoreSpit clip through AudioLibrary, looked up by name.
            AudioLibrary.CreateAudio("SmoreSpit");
            // Requests the SmoreSpit particle for this block at spawnPos, so the effect appears at
            // the block's x and y at z -0.3. It then passes the particle to TimedObject.Create
            // with the same 2 used for the spit.
            TimedObject.Create(2f, MuckBuddieParticles.GetParticle("SmoreSpit", Block, spawnPos));
        }
    }
}
