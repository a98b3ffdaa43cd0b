/*
 * Holds static lookup tables and tuning values: int-keyed power-up products, tooltip text keys and
 * icons, tutorial stage layouts keyed by string, catalog icon names, tutorial redirects and points
 * per ScoreType. Everything is plain data filled by field initializers when the class is first
 * touched. The only logic is the static constructor, which inverts PowerUpUnlock into
 * ReverseUnlock after those initializers have run. All tables are public and mutable, so any code
 * may edit them at run time. A duplicate key in any initializer makes the whole type fail to load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;

public static class VisualStuff
{
	/// <summary>
	/// This is a static field rather than a const, so it is read when used and can be reassigned
	/// while running.
	/// </summary>
	public static int LevelToAllowMoreMoves = 7;
	/// <summary>
	/// Keys are ints, including the negatives -1, -2 and -3. Each of the 13 product types appears
	/// exactly once, which the static constructor relies on when it builds ReverseUnlock.
	/// </summary>
	public static Dictionary<int, StoreDefinitions.ProductType> PowerUpUnlock = new Dictionary<int, StoreDefinitions.ProductType>
	{
		{ -2, StoreDefinitions.ProductType.Phase3Boost },
		{ -1, StoreDefinitions.ProductType.MarshmallowNegator },
		{ 6, StoreDefinitions.ProductType.StaticDischarge },
		{ 7, StoreDefinitions.ProductType.ColorSwap },
		{ 8, StoreDefinitions.ProductType.ShockAWatt },
		{ 5, StoreDefinitions.ProductType.RainbowGenerator },
		{ 12, StoreDefinitions.ProductType.PotatoBombs },
		{ 16, StoreDefinitions.ProductType.SuperCharged },
		{ 20, StoreDefinitions.ProductType.FreezeTime },
		{ 18, StoreDefinitions.ProductType.BlobZap },
		{ 36, StoreDefinitions.ProductType.ScoreMult },
		{ 50, StoreDefinitions.ProductType.MistakeFreezer },
		{ -3, StoreDefinitions.ProductType.ForkZapper }
	};

	/// <summary>
	/// Unity Color takes red, green, blue and alpha as floats from 0 to 1, and all three badge
	/// colors have alpha 1, fully opaque.
	/// </summary>
	public static Color AssistBadge1 = new Color(1f, 0f, 0.99f, 1f);

	public static Color AssistBadge2 = new Color(0.0745f, 1f, 0f, 1f);

	public static Color AssistBadge3plus = new Color(0f, 0.5202f, 1f, 1f);

	/// <summary>
	/// Holds 36 entries keyed 0–8, 100–111 and 150–164. Content and Title follow the pattern
	/// ToolTip_&lt;key&gt;_Content and ToolTip_&lt;key&gt;_Title, so a new entry keeps its key in
	/// both strings. Icon names may repeat across entries: Lives appears four times and Spreader
	/// five.
	/// </summary>
	public static Dictionary<int, ToolTipHolder> HoldToolTips = new Dictionary<int, ToolTipHolder>
	{
		{
			0,
			new ToolTipHolder
			{
				Content = "ToolTip_0_Content",
				Icon = "Spreader",
				Title = "ToolTip_0_Title"
			}
		},
		{
			1,
			new ToolTipHolder
			{
				Content = "ToolTip_1_Content",
				Icon = "FBArequest",
				Title = "ToolTip_1_Title"
			}
		},
		{
			2,
			new ToolTipHolder
			{
				Content = "ToolTip_2_Content",
				Icon = "Lives",
				Title = "ToolTip_2_Title"
			}
		},
		{
			3,
			new ToolTipHolder
			{
				Content = "ToolTip_3_Content",
				Icon = "Lives",
				Title = "ToolTip_3_Title"
			}
		},
		{
			4,
			new ToolTipHolder
			{
				Content = "ToolTip_4_Content",
				Icon = "Cherrybombs",
				Title = "ToolTip_4_Title"
			}
		},
		{
			5,
			new ToolTipHolder
			{
				Content = "ToolTip_5_Content",
				Icon = "PU_Biscuit",
				Title = "ToolTip_5_Title"
			}
		},
		{
			6,
			new ToolTipHolder
			{
				Content = "ToolTip_6_Content",
				Icon = "PU_ColorPicker",
				Title = "ToolTip_6_Title"
			}
		},
		{
			7,
			new ToolTipHolder
			{
				Content = "ToolTip_7_Content",
				Icon = "Lives",
				Title = "ToolTip_7_Title"
			}
		},
		{
			8,
			new ToolTipHolder
			{
				Content = "ToolTip_8_Content",
				Icon = "Lives",
				Title = "ToolTip_8_Title"
			}
		},
		{
			100,
			new ToolTipHolder
			{
				Content = "ToolTip_100_Content",
				Icon = "FMHOD",
				Title = "ToolTip_100_Title"
			}
		},
		{
			101,
			new ToolTipHolder
			{
				Content = "ToolTip_101_Content",
				Icon = "Spreader",
				Title = "ToolTip_101_Title"
			}
		},
		{
			102,
			new ToolTipHolder
			{
				Content = "ToolTip_102_Content",
				Icon = "Spreader",
				Title = "ToolTip_102_Title"
			}
		},
		{
			103,
			new ToolTipHolder
			{
				Content = "ToolTip_103_Content",
				Icon = "ScoreMult",
				Title = "ToolTip_103_Title"
			}
		},
		{
			104,
			new ToolTipHolder
			{
				Content = "ToolTip_104_Content",
				Icon = "Roaster",
				Title = "ToolTip_104_Title"
			}
		},
		{
			105,
			new ToolTipHolder
			{
				Content = "ToolTip_105_Content",
				Icon = "FreezeTime",
				Title = "ToolTip_105_Title"
			}
		},
		{
			106,
			new ToolTipHolder
			{
				Content = "ToolTip_106_Content",
				Icon = "Spreader",
				Title = "ToolTip_106_Title"
			}
		},
		{
			107,
			new ToolTipHolder
			{
				Content = "ToolTip_107_Content",
				Icon = "CherryBombs",
				Title = "ToolTip_107_Title"
			}
		},
		{
			108,
			new ToolTipHolder
			{
				Content = "ToolTip_108_Content",
				Icon = "SuperCharged",
				Title = "ToolTip_108_Title"
			}
		},
		{
			109,
			new ToolTipHolder
			{
				Content = "ToolTip_109_Content",
				Icon = "Donuts",
				Title = "ToolTip_109_Title"
			}
		},
		{
			110,
			new ToolTipHolder
			{
				Content = "ToolTip_110_Content",
				Icon = "Rainbows",
				Title = "ToolTip_110_Title"
			}
		},
		{
			111,
			new ToolTipHolder
			{
				Content = "ToolTip_111_Content",
				Icon = "Muncher",
				Title = "ToolTip_111_Title"
			}
		},
		{
			150,
			new ToolTipHolder
			{
				Content = "ToolTip_150_Content",
				Icon = "ObjectiveScore",
				Title = "ToolTip_150_Title"
			}
		},
		{
			151,
			new ToolTipHolder
			{
				Content = "ToolTip_151_Content",
				Icon = "ObjectiveFlicker",
				Title = "ToolTip_151_Title"
			}
		},
		{
			152,
			new ToolTipHolder
			{
				Content = "ToolTip_152_Content",
				Icon = "WattsMultiple",
				Title = "ToolTip_152_Title"
			}
		},
		{
			153,
			new ToolTipHolder
			{
				Content = "ToolTip_153_Content",
				Icon = "ObjectiveJelly",
				Title = "ToolTip_153_Title"
			}
		},
		{
			154,
			new ToolTipHolder
			{
				Content = "ToolTip_154_Content",
				Icon = "ObjectiveTime",
				Title = "ToolTip_154_Title"
			}
		},
		{
			155,
			new ToolTipHolder
			{
				Content = "ToolTip_155_Content",
				Icon = "Spreader",
				Title = "ToolTip_155_Title"
			}
		},
		{
			156,
			new ToolTipHolder
			{
				Content = "ToolTip_156_Content",
				Icon = "Marshmallow{l}",
				Title = "ToolTip_156_Title"
			}
		},
		{
			157,
			new ToolTipHolder
			{
				Content = "ToolTip_157_Content",
				Icon = "Smorasaurus",
				Title = "ToolTip_157_Title"
			}
		},
		{
			158,
			new ToolTipHolder
			{
				Content = "ToolTip_158_Content",
				Icon = "StageClear",
				Title = "ToolTip_158_Title"
			}
		},
		{
			159,
			new ToolTipHolder
			{
				Content = "ToolTip_159_Content",
				Icon = "Combos",
				Title = "ToolTip_159_Title"
			}
		},
		{
			160,
			new ToolTipHolder
			{
				Content = "ToolTip_160_Content",
				Icon = "BoardClear",
				Title = "ToolTip_160_Title"
			}
		},
		{
			161,
			new ToolTipHolder
			{
				Content = "ToolTip_161_Content",
				Icon = "SpecialOneMatch",
				Title = "ToolTip_161_Title"
			}
		},
		{
			162,
			new ToolTipHolder
			{
				Content = "ToolTip_162_Content",
				Icon = "SpecialTwoMatch",
				Title = "ToolTip_162_Title"
			}
		},
		{
			163,
			new ToolTipHolder
			{
				Content = "ToolTip_163_Content",
				Icon = "SpecialThreeMatch",
				Title = "ToolTip_163_Title"
			}
		},
		{
			164,
			new ToolTipHolder
			{
				Content = "ToolTip_164_Content",
				Icon = "SpecialCombos",
				Title = "ToolTip_164_Title"
			}
		}
	};

	/// <summary>
	/// Keys are strings, not ints, and they are not contiguous. Read OverlayID from the entry
	/// rather than deriving it from the key: it runs key minus one for "1" to "10" and for "12",
	/// but "15" gives 16, "100" gives 12, and the hand-pointer stages give -1. Entries that set
	/// only OverlayID and ClickCD keep the TutorialStage defaults, and "11" also leaves ClickCD at
	/// 0. "103" and "104" each name the other in LockOutTutorials.
	/// </summary>
	public static Dictionary<string, TutorialStage> TutorialStageLookup = new Dictionary<string, TutorialStage>
	{
		{
			"1",
			new TutorialStage
			{
				OverlayID = 0,
				ClickCD = 1f
			}
		},
		{
			"2",
			new TutorialStage
			{
				OverlayID = 1,
				ClickCD = 1f
			}
		},
		{
			"3",
			new TutorialStage
			{
				OverlayID = 2,
				ClickCD = 1f
			}
		},
		{
			"4",
			new TutorialStage
			{
				OverlayID = 3,
				ClickCD = 1f
			}
		},
		{
			"5",
			new TutorialStage
			{
				OverlayID = 4,
				ClickCD = 1f
			}
		},
		{
			"6",
			new TutorialStage
			{
				OverlayID = 5,
				ClickCD = 1f
			}
		},
		{
			"7",
			new TutorialStage
			{
				OverlayID = 6,
				ClickCD = 1f
			}
		},
		{
			"8",
			new TutorialStage
			{
				OverlayID = 7,
				ClickCD = 1f
			}
		},
		{
			"9",
			new TutorialStage
			{
				OverlayID = 8,
				ClickCD = 1f,
				Anchor = TutStageAnchor.Top,
				HandPos = new Vector3(162.7258f, -162.7258f, 0f),
				HandAnim = "HandPoint",
				HandScale = new Vector3(70f, 70f, 1f),
				HandRotation = new Vector3(0f, 0f, 45f),
				TurnOffFadeFade = true
			}
		},
		{
			"10",
			new TutorialStage
			{
				OverlayID = 9,
				ClickCD = 1f
			}
		},
		{
			"12",
			new TutorialStage
			{
				OverlayID = 11,
				ClickCD = 1f
			}
		},
		{
			"15",
			new TutorialStage
			{
				OverlayID = 16,
				ClickCD = 1f
			}
		},
		{
			"21",
			new TutorialStage
			{
				OverlayID = 22,
				ClickCD = 1f
			}
		},
		{
			"16",
			new TutorialStage
			{
				OverlayID = 17,
				ClickCD = 1f
			}
		},
		{
			"17",
			new TutorialStage
			{
				OverlayID = 18,
				ClickCD = 1f
			}
		},
		{
			"18",
			new TutorialStage
			{
				OverlayID = 19,
				ClickCD = 1f
			}
		},
		{
			"19",
			new TutorialStage
			{
				OverlayID = 20,
				ClickCD = 1f
			}
		},
		{
			"20",
			new TutorialStage
			{
				OverlayID = 21,
				ClickCD = 1f
			}
		},
		{
			"11",
			new TutorialStage
			{
				OverlayID = 0
			}
		},
		{
			"50",
			new TutorialStage
			{
				OverlayID = -1,
				Anchor = TutStageAnchor.TopRight,
				HandPos = new Vector3(-150f, -200f, 0f),
				HandAnim = "TutHand_1_1",
				HandScale = new Vector3(50f, 50f, 1f),
				HandRotation = new Vector3(0f, 0f, 328.9705f),
				TurnOffFadeFade = true,
				CopyButton = "/TallyQuest/TallyQuest/TallyAnim/TallyAnim/Lose/FbAssist"
			}
		},
		{
			"51",
			new TutorialStage
			{
				OverlayID = -1,
				Anchor = TutStageAnchor.TopRight,
				HandPos = new Vector3(-150f, -200f, 0f),
				HandAnim = "TutHand_1_1",
				HandScale = new Vector3(50f, 50f, 1f),
				HandRotation = new Vector3(0f, 0f, 328.9705f),
				TurnOffFadeFade = true,
				CopyButton = "/TallyQuest/TallyQuest/TallyAnim/TallyAnim/Lose/FbAssist"
			}
		},
		{
			"52",
			new TutorialStage
			{
				OverlayID = -1,
				Anchor = TutStageAnchor.Center,
				HandPos = new Vector3(-28.52344f, -20.67957f, 0f),
				HandAnim = "TutHand_1_1",
				HandScale = new Vector3(50f, 50f, 1f),
				HandRotation = new Vector3(0f, 0f, 20.16193f),
				TurnOffFadeFade = true,
				CopyButton = "/GizmoFreePlay/Gizmos/Animate/Gizmo1"
			}
		},
		{
			"53",
			new TutorialStage
			{
				OverlayID = -1,
				Anchor = TutStageAnchor.BottomLeft,
				HandPos = new Vector3(99.99023f, 156.8606f, 0f),
				HandAnim = "TutHand_1_1",
				HandScale = new Vector3(50f, 50f, 1f),
				HandRotation = new Vector3(0f, 0f, 141.0182f),
				TurnOffFadeFade = true,
				CopyButton = "/GameView/GameView/Quest/Bottom Left Anchor/AnimPowerUp1/Power-Up 1"
			}
		},
		{
			"103",
			new TutorialStage
			{
				OverlayID = -1,
				Anchor = TutStageAnchor.Center,
				HandPos = new Vector3(100f, 0f, 0f),
				HandAnim = "TutHand_1_1",
				HandScale = new Vector3(50f, 50f, 1f),
				HandRotation = new Vector3(0f, 0f, 0f),
				TurnOffFadeFade = true,
				LockOutTutorials = new List<string> { "104" },
				CopyButton = "/LastChance/LastChance/Animation/Play On FREE"
			}
		},
		{
			"104",
			new TutorialStage
			{
				OverlayID = -1,
				Anchor = TutStageAnchor.Center,
				HandPos = new Vector3(100f, 0f, 0f),
				HandAnim = "TutHand_1_1",
				HandScale = new Vector3(50f, 50f, 1f),
				HandRotation = new Vector3(0f, 0f, 0f),
				TurnOffFadeFade = true,
				LockOutTutorials = new List<string> { "103" },
				CopyButton = "/LastChanceFP/LastChance/Animation/More Moves FREE"
			}
		},
		{
			"100",
			new TutorialStage
			{
				OverlayID = 12,
				ClickCD = 1f
			}
		},
		{
			"105",
			new TutorialStage
			{
				OverlayID = 13,
				ClickCD = 1f
			}
		},
		{
			"101",
			new TutorialStage
			{
				OverlayID = 14,
				ClickCD = 1f,
				Anchor = TutStageAnchor.TopRight,
				HandPos = new Vector3(-175f, -180f, 0f),
				HandAnim = "HandPoint",
				HandScale = new Vector3(50f, 50f, 1f),
				HandRotation = new Vector3(0f, 0f, -45f),
				TurnOffFadeFade = true
			}
		},
		{
			"102",
			new TutorialStage
			{
				OverlayID = 15,
				ClickCD = 1f
			}
		}
	};

	/// <summary>
	/// Keys 0 through 11 map to names from NameLookup.Store.ButtonCatalogNames, and key 1 is the
	/// one entry holding string.Empty. StaticDischarge and ColorSwap, which GiftIconLookup maps,
	/// have no key here.
	/// </summary>
	public static Dictionary<int, string> GizmoIconLookup = new Dictionary<int, string>
	{
		{
			0,
			NameLookup.Store.ButtonCatalogNames.MistakeFreezer
		},
		{
			1,
			string.Empty
		},
		{
			2,
			NameLookup.Store.ButtonCatalogNames.ForkZapper
		},
		{
			3,
			NameLookup.Store.ButtonCatalogNames.ScoreMult
		},
		{
			4,
			NameLookup.Store.ButtonCatalogNames.BlobZapper
		},
		{
			5,
			NameLookup.Store.ButtonCatalogNames.FreezeTime
		},
		{
			6,
			NameLookup.Store.ButtonCatalogNames.Phase3Boost
		},
		{
			7,
			NameLookup.Store.ButtonCatalogNames.PotatoBombs
		},
		{
			8,
			NameLookup.Store.ButtonCatalogNames.SuperCharged
		},
		{
			9,
			NameLookup.Store.ButtonCatalogNames.Donuts
		},
		{
			10,
			NameLookup.Store.ButtonCatalogNames.RainbowGenerator
		},
		{
			11,
			NameLookup.Store.ButtonCatalogNames.MarshmallowNegator
		}
	};

	/// <summary>
	/// Covers the same 13 product types as PowerUpUnlock; indexing with any other ProductType
	/// throws KeyNotFoundException, while TryGetValue returns false. ShockAWatt is paired with the
	/// Donuts catalog name and BlobZap with BlobZapper, and every other product uses the catalog
	/// name matching its own.
	/// </summary>
	public static Dictionary<StoreDefinitions.ProductType, string> GiftIconLookup = new Dictionary<StoreDefinitions.ProductType, string>
	{
		{
			StoreDefinitions.ProductType.ColorSwap,
			NameLookup.Store.ButtonCatalogNames.ColorSwap
		},
		{
			StoreDefinitions.ProductType.StaticDischarge,
			NameLookup.Store.ButtonCatalogNames.StaticDischarge
		},
		{
			StoreDefinitions.ProductType.SuperCharged,
			NameLookup.Store.ButtonCatalogNames.SuperCharged
		},
		{
			StoreDefinitions.ProductType.PotatoBombs,
			NameLookup.Store.ButtonCatalogNames.PotatoBombs
		},
		{
			StoreDefinitions.ProductType.FreezeTime,
			NameLookup.Store.ButtonCatalogNames.FreezeTime
		},
		{
			StoreDefinitions.ProductType.ShockAWatt,
			NameLookup.Store.ButtonCatalogNames.Donuts
		},
		{
			StoreDefinitions.ProductType.ScoreMult,
			NameLookup.Store.ButtonCatalogNames.ScoreMult
		},
		{
			StoreDefinitions.ProductType.BlobZap,
			NameLookup.Store.ButtonCatalogNames.BlobZapper
		},
		{
			StoreDefinitions.ProductType.MistakeFreezer,
			NameLookup.Store.ButtonCatalogNames.MistakeFreezer
		},
		{
			StoreDefinitions.ProductType.Phase3Boost,
			NameLookup.Store.ButtonCatalogNames.Phase3Boost
		},
		{
			StoreDefinitions.ProductType.ForkZapper,
			NameLookup.Store.ButtonCatalogNames.ForkZapper
		},
		{
			StoreDefinitions.ProductType.MarshmallowNegator,
			NameLookup.Store.ButtonCatalogNames.MarshmallowNegator
		},
		{
			StoreDefinitions.ProductType.RainbowGenerator,
			NameLookup.Store.ButtonCatalogNames.RainbowGenerator
		}
	};

	/// <summary>
	/// Each value is the key with a T in front, for example "17" maps to "T17". The keys overlap
	/// TutorialStageLookup only in part: "13" is here but not there, and "9" is there but not here.
	/// </summary>
	public static Dictionary<string, string> TutorialRedirects = new Dictionary<string, string>
	{
		{ "1", "T1" },
		{ "2", "T2" },
		{ "3", "T3" },
		{ "4", "T4" },
		{ "5", "T5" },
		{ "8", "T8" },
		{ "11", "T11" },
		{ "13", "T13" },
		{ "17", "T17" },
		{ "33", "T33" },
		{ "49", "T49" },
		{ "65", "T65" },
		{ "81", "T81" }
	};

	/// <summary>
	/// Gives 26 ScoreType members a point value. A member missing from this list has none, and
	/// indexing with it throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<ScoreType, int> Scorelookup = new Dictionary<ScoreType, int>
	{
		{
			ScoreType.ClearBonus,
			5000
		},
		{
			ScoreType.Blobs,
			50
		},
		{
			ScoreType.Bombs,
			1500
		},
		{
			ScoreType.Cages,
			75
		},
		{
			ScoreType.Individual,
			35
		},
		{
			ScoreType.IndividualPlus,
			100
		},
		{
			ScoreType.Match3,
			100
		},
		{
			ScoreType.Match4,
			300
		},
		{
			ScoreType.Match5,
			500
		},
		{
			ScoreType.Match6Plus,
			1000
		},
		{
			ScoreType.P1,
			1000
		},
		{
			ScoreType.P2,
			3000
		},
		{
			ScoreType.P3,
			7500
		},
		{
			ScoreType.P1P1,
			5000
		},
		{
			ScoreType.P1P2,
			7500
		},
		{
			ScoreType.P1P3,
			10000
		},
		{
			ScoreType.P2P2,
			10000
		},
		{
			ScoreType.P2P3,
			20000
		},
		{
			ScoreType.P3P3,
			25000
		},
		{
			ScoreType.SpecificMatches,
			2500
		},
		{
			ScoreType.Splats,
			5000
		},
		{
			ScoreType.Splats_Black,
			3000
		},
		{
			ScoreType.Splats_Purple,
			1000
		},
		{
			ScoreType.SplatsLayer,
			1000
		},
		{
			ScoreType.LightBulb,
			2000
		},
		{
			ScoreType.Inky,
			1000
		}
	};

	/// <summary>
	/// Constants are copied into calling code at compile time, unlike the static fields below,
	/// which are read when used and can be reassigned at run time.
	/// </summary>
	public const int Tutorial_Boost_Level = -1;

	public const int Tutorial_InGameBoost_Level = 7;

	/// <summary>
	/// These three strings also appear as Icon values in HoldToolTips, in entries 153, 150 and 151
	/// respectively.
	/// </summary>
	public const string JellyButton = "ObjectiveJelly";

	public const string ScoreButton = "ObjectiveScore";

	public const string FlickerButton = "ObjectiveFlicker";

	/// <summary>
	/// These are plain public statics, so a change made at run time lasts for every reader for the
	/// rest of the run.
	/// </summary>
	public static float Game_Speed_While_Finger_Is_Down = 1f;

	public static float Default_Game_Speed = 1.7f;

	public static float HSensitivity = 1f;

	public static float VSensitivity = 0.8f;

	/// <summary>
	/// Starts empty and is filled only by the static constructor, mapping each product back to its
	/// PowerUpUnlock key; for example, ColorSwap maps to 7.
	/// </summary>
	public static Dictionary<StoreDefinitions.ProductType, int> ReverseUnlock = new Dictionary<StoreDefinitions.ProductType, int>();

	/// <summary>
	/// Runs after all field initializers, so PowerUpUnlock is already filled. Dictionary.Add throws
	/// on a repeated product, which would surface as a TypeInitializationException on any later use
	/// of VisualStuff, so two unlock keys must never share a product.
	/// </summary>
	static VisualStuff()
	{
		foreach (KeyValuePair<int, StoreDefinitions.ProductType> item in PowerUpUnlock)
		{
			ReverseUnlock.Add(item.Value, item.Key);
		}
	}

	/// <summary>
	/// The new modifier hides the static Equals and ReferenceEquals inherited from object, and
	/// EditorBrowsable Never asks editors to leave them out of completion lists. Each one forwards
	/// to object's version, so calls behave as before.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static new bool Equals(object objA, object objB)
	{
		return object.Equals(objA, objB);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public static new bool ReferenceEquals(object objA, object objB)
	{
		return object.ReferenceEquals(objA, objB);
	}

	/// <summary>
	/// Three strings per tooltip, and HoldToolTips fills all three for every entry.
	/// </summary>
	public class ToolTipHolder
	{
		public string Content;

		public string Icon;

		public string Title;
	}

	/// <summary>
	/// Fields without an initializer start at their type defaults: ClickCD 0, LockOutTutorials
	/// null, OverlayID 0, TurnOffFadeFade false, zero HandScale and HandRotation, and Anchor
	/// CenterBase.
	/// </summary>
	public class TutorialStage
	{
		public float ClickCD;

		/// <summary>
		/// Stays null unless set; in TutorialStageLookup only "103" and "104" set it.
		/// </summary>
		public List<string> LockOutTutorials;

		/// <summary>
		/// In TutorialStageLookup, every entry with OverlayID -1 sets CopyButton, and every entry
		/// that sets CopyButton has OverlayID -1.
		/// </summary>
		public int OverlayID;

		public bool TurnOffFadeFade;

		public Vector3 HandScale;

		public Vector3 HandRotation;

		public TutStageAnchor Anchor;

		public string HandAnim = string.Empty;

		public string ShadowAnim = string.Empty;

		/// <summary>
		/// Defaults to Vector3.back, which is (0, 0, -1) and not zero; entries that set no hand
		/// placement keep that value.
		/// </summary>
		public Vector3 HandPos = Vector3.back;

		/// <summary>
		/// Every entry that sets it holds a slash-separated path that itself begins with a slash.
		/// </summary>
		public string CopyButton = string.Empty;
	}

	/// <summary>
	/// Members take implicit values 0 through 10 in declared order, so CenterBase is the value of
	/// any TutorialStage that leaves Anchor unset. Inserting a member in the middle renumbers every
	/// member after it.
	/// </summary>
	public enum TutStageAnchor
	{
		CenterBase,
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
		Game
	}
}
