/*
 * Shows localized text on a UILabel and replaces {keyword} placeholders with live game values.
 * ReEvaluateLocalization runs from Awake and on every localization change: it picks the template
 * text, splits it on braces and sizes one cache slot per placeholder. UpdateText then runs on
 * enable and, unless UpdateOnlyOnEnable is set, every frame. It walks the pieces in order, and
 * ReCache writes each placeholder's text into the slot at CurrentIndex and reports whether that
 * text changed. Label.text is reassigned only when at least one slot changed.
 */
using System.Collections.Generic;
using UnityEngine;

public class LabelDisplay : MonoBehaviour
{
	/// <summary>
	/// Key passed to LocalizationImporter.Get; when the lookup gives "???", the label's authored
	/// text is used as the template.
	/// </summary>
	public string LocalizationID;

	
	public bool RunFilter = true;
	/// <summary>
	/// When set, placeholders refresh only in OnEnable, not every frame.
	/// </summary>
	public bool UpdateOnlyOnEnable;


	UILabel Label;

	
	void Awake()
	{
		if(!Label)
		{
			Label = GetComponent<UILabel>();
			// AuthoredText keeps the authored label text as the fallback when the localization lookup
			// returns "???".
			if(Label) AuthoredText = Label.text;
		}
		else AuthoredText = Label.text;
		
		LocalizationImporter.OnLocalizationChange += ReEvaluateLocalization;
		ReEvaluateLocalization();

		// Moves the label 40 units along negative z from wherever it currently sits, each time
		// Awake runs.
		transform.localPosition += Vector3.back*40;

	}
	void OnDestroy()
	{
		LocalizationImporter.OnLocalizationChange -= ReEvaluateLocalization;
	}

	string[] split = new string[]{};
	bool isOddCommand = true;
	string AuthoredText = string.Empty;


	void ReEvaluateLocalization()
	{
		if(!Label)
		{
			Label = GetComponent<UILabel>();
			if(!Label)
			{
				Console.LogWarning("Label display on object '" + name + "' does not have a uilabel component!");
				return;
			}
		}

		string Gotten = LocalizationImporter.Get(LocalizationID);
		if(Gotten != "???")
		{
			Default = Gotten;
		}
		else
		{
			Default = AuthoredText;
		}


		// True when the template does not start with "{". In that case even split indexes are
		// literal text and odd ones are keywords; otherwise the roles swap. Example: "Score {gs}
		// pts" splits to ["Score ", "gs", " pts"] with the keyword at index 1, while "{e}/5"
		// splits to ["e", "/5"] with the keyword at index 0.
		isOddCommand = !Gridv2.Grid.FastStartsWith( Default , "{" );

		split = Default.Split(new char[]{'{','}'}, System.StringSplitOptions.RemoveEmptyEntries);


		// Overwrites any inspector value, so a template without braces is always written once as
		// plain text.
		RunFilter = Default.Contains("{");
		
		
		if(!RunFilter)
		{
			Label.text = Default;
			return;
		}
		else
		{
			
			// Gives at least one slot per keyword. Example: "Score {gs} pts" has 3 pieces, 3/2 = 1
			// slot; "{a} and {b}" has 3 pieces, 1 + 1 = 2 slots.
			int UpdatedLength = split.Length / 2;
			if(!isOddCommand) UpdatedLength++;
			
			// Fresh arrays leave every cached value null, so the next UpdateText treats every
			// placeholder as changed and writes the label.
			UpdatedStrings = new string[UpdatedLength];
			CachedValues = new object[UpdatedLength];
		}
		
		UpdateText();
	}
	
	string Default;
	
	string[] UpdatedStrings;
	object[] CachedValues;
	
	void Update()
	{
		
		if(Label == null)
			return;
		
		if(!UpdateOnlyOnEnable)
		{
			UpdateText();
		}

	
	}
	
	void OnEnable()
	{
		UpdateText();
	}
	
	void UpdateBaseText()
	{
		Awake();
	}
	
	int CurrentIndex;
	
	/// <summary>
	/// Rebuilds the full string on every call. CurrentIndex is reset so that ReCache, CheckInt and
	/// CheckFloat address the slot of the placeholder being handled.
	/// </summary>
	void UpdateText()
	{
		if(!RunFilter)
			return;
		
		CurrentIndex = 0;
		
		string FirstBuild = string.Empty;

		bool FullUpdate = false;

		for(int i =0;i<split.Length;i++)
		{

			if(isOddCommand)
			{
			
				if(i % 2 == 0)
				{
					FirstBuild += split[i];
				}
				else
				{
					// |= still runs ReCache for every slot after one has already changed, so every
					// slot stays current.
					FullUpdate |= ReCache(split[i]);
					FirstBuild += UpdatedStrings[CurrentIndex];
					CurrentIndex++;
				}
			}
			else
			{
				if(i % 2 == 1)
				{
					FirstBuild += split[i];
				}
				else
				{
					FullUpdate |= ReCache(split[i]);
					FirstBuild += UpdatedStrings[CurrentIndex];
					CurrentIndex++;
				}
			}

		}
		
		if(FullUpdate)
			Label.text = FirstBuild;
		
	}

	/// <summary>
	/// Each case updates UpdatedStrings[CurrentIndex] and returns true only when the displayed text
	/// for that slot changed. Cases that return false early while no Spawner instance exists leave
	/// the slot as it was; a slot that was never filled adds nothing to the concatenated string.
	/// </summary>
	bool ReCache(string Keyword)
	{
		switch (Keyword)
		{
		case "e" :
			return CheckInt( Defines.Energy , "N0" );

		case "gs" :
			if(!Spawner.Instance) return false;
			return CheckInt( Spawner.Score , "N0" );

		case "gcs":
			if(!Spawner.Instance) return false;
			return CheckInt( Spawner.Instance.cachedScore , "N0" );

		case "gts":
			if(!Spawner.Instance) return false;
			return CheckInt(Mathf.Max(Spawner.Score, Spawner.GameConditions.TargetScore), "N0");

		case "tte" :
			float SecondsTillNextEnergy = Defines.SecondsTillNextEnergy;
			// A value of -1 shows the localized "Vocabulary_Full" text instead of a countdown.
			if(SecondsTillNextEnergy == -1)
			{
				string FullString = LocalizationImporter.Get( "Vocabulary_Full" );

				bool HasChanged = UpdatedStrings[CurrentIndex] != FullString;

				UpdatedStrings[CurrentIndex] = FullString;
				
				return HasChanged;
			}

			bool HasChangedEnergyTime = CheckFloat( SecondsTillNextEnergy , string.Empty );
			
			if(HasChangedEnergyTime)
			{
			// TimeSpan.Minutes excludes whole hours, so 3725 seconds (1 h 2 min 5 s) is shown as
			// "02:05".
			System.TimeSpan span = System.TimeSpan.FromSeconds((float)CachedValues[CurrentIndex]); 

				UpdatedStrings[CurrentIndex] = string.Format("{0:D2}:{1:D2}" , span.Minutes , span.Seconds);
			}
			return HasChangedEnergyTime;

		case "ttdc" :
			if(UpdatedStrings[CurrentIndex] != DailyChallengeMAnager.TimeTillNext)
			{
				UpdatedStrings[CurrentIndex] = DailyChallengeMAnager.TimeTillNext;
				return true;
			}
			return false;

		case "c" :
			return CheckInt( Defines.Coins , "N0" );


		case "gc" :
			if(!Spawner.Instance) return false;
			return CheckInt( Spawner.Instance.GameCoins , "N0" );

		case "tb" :
			if(!Spawner.Instance) return false;
			return CheckInt( Spawner.Instance.Bonus , "N0" );

		case "tp" :
			
			
			float TimePlayed = Gridv2.Grid.CurrentVars.TimePlayed;
			bool HasChangedTime = CheckFloat( TimePlayed , string.Empty);

			if(HasChangedTime)
			{
				System.TimeSpan span = System.TimeSpan.FromSeconds((float)CachedValues[CurrentIndex]);

				UpdatedStrings[CurrentIndex] = string.Format("{0:D2}:{1:D2}" , span.Minutes , span.Seconds);

			}

			return HasChangedTime;
			
		case "lc" :

			// Blanks the slot while the lose condition is ignored.
			if(Spawner.IgnoreLoseCondition)
			{
				bool HasChangedBlank = string.Empty !=  UpdatedStrings[CurrentIndex];
				if(HasChangedBlank)
				UpdatedStrings[CurrentIndex] = string.Empty;
				return HasChangedBlank;
			}


			if(Spawner.IsFreeMode)
			{
				if(!Spawner.Instance) return false;
				// Shows PressureReleased truncated to int, plus one.
				return CheckInt((int)Gridv2.Grid.CurrentVars.PressureReleased + 1, "N0");
			}
			
			string LCstatus = string.Empty;

			if(Spawner.GameConditions.LC != null)
			LCstatus = Spawner.GameConditions.LC.Status.ToString();

			bool HasChangedLC = LCstatus != UpdatedStrings[CurrentIndex];
			if(HasChangedLC)
			UpdatedStrings[CurrentIndex] = LCstatus;

			return HasChangedLC;

		case "od" :
			string DailyStatus = string.Empty;
			
			if(Spawner.GameConditions.WC != null)
			DailyStatus = Spawner.GameConditions.WC.GetVisualStatus(ConditionStatus.DailyChallenge);
			
			
			bool HasChangedDaily = DailyStatus != UpdatedStrings[CurrentIndex];
			
			if(HasChangedDaily)
				UpdatedStrings[CurrentIndex] = DailyStatus;
			
			return HasChangedDaily;
			
		case "wc" :
			string WCstatus = string.Empty;
			
			if(Spawner.GameConditions.WC != null)
				WCstatus = Spawner.GameConditions.WC.Status.ToString();
			
			bool HasChangedWC = WCstatus != UpdatedStrings[CurrentIndex];
			
			if(HasChangedWC)
				UpdatedStrings[CurrentIndex] = WCstatus;
			
			return HasChangedWC;
			
		case "cl" :

			if(Spawner.IsFreeMode)
			{
				bool HasChangedFreePlay = UpdatedStrings[CurrentIndex] != "free play";
				if(HasChangedFreePlay)
				UpdatedStrings[CurrentIndex] = "free play";
				return HasChangedFreePlay;
			}
			return CheckInt( Spawner.LoadedLevel , "N0" );
			
		case "lcl" :
			
			string LevelText;
			
			if(Spawner.IsFreeMode)
				LevelText = LocalizationImporter.Get("LabelDisplay_lcl_1");
			else
				LevelText = LocalizationImporter.Get("LabelDisplay_lcl_2") + Spawner.LoadedLevel.ToString();
			
			bool HasChangedLevel = UpdatedStrings[CurrentIndex] != LevelText;
			
			if(HasChangedLevel)
				UpdatedStrings[CurrentIndex] = LevelText;
			
			return HasChangedLevel;
			
		case "ms" :
			
			if(Spawner.IsFreeMode)
			{
			UpdatedStrings[CurrentIndex] = string.Empty;
			return false;
			}
				
			if(Spawner.StarsScores.Length > 0)
			{
				return CheckInt( Spawner.StarsScores[0] , "N0" );
			}
			
			return false;
			
		case "cs" :
			
			int ColorSwap = 0;
			
			if(!Spawner.IsFreeMode)
			{
				ColorSwap = Defines.Color_Swap;
			}
			else
			{
				ColorSwap = Defines.BombCount;
			}
			
			// A count of zero shows "+" in place of "0"; the "sd" and "kb" cases do the same.
			if(ColorSwap != 0)
			{
				return CheckInt( ColorSwap , "N0" );
			}
			else
			{
				if(UpdatedStrings[CurrentIndex] != "+")
				{
					UpdatedStrings[CurrentIndex] = "+";
					return true;
				}
				return false;
			}
			
			
			
		case "sd":
			
			int StaticDischarge = 0;
			
			StaticDischarge = Defines.Static_Discharge;
			
			
			if(StaticDischarge != 0)
			{
				return CheckInt( StaticDischarge , "N0" );
			}
			else
			{
				if(UpdatedStrings[CurrentIndex] != "+")
				{
					UpdatedStrings[CurrentIndex] = "+";
					return true;
				}
				return false;
			}
			
		case "kb" :

			if(Defines.KingBuddyCount != 0)
			{
				return CheckInt( Defines.KingBuddyCount , "N0" );
			}
			else
			{
				if(UpdatedStrings[CurrentIndex] != "+")
				{
					UpdatedStrings[CurrentIndex] = "+";
					return true;
				}
				return false;
			}

		case "l" :
			return CheckInt(Defines.LastChanceCount , "N0");

		case "sp" :
			return CheckInt(Defines.SpecialPhaseCount , "N0");

		case "icc" :
			return CheckInt( Defines.GizmoInky , "N0" );

		case "vc" :
			return CheckInt( Defines.GizmoVacuum , "N0" );

		case "smc" :
			return CheckInt( Defines.GizmoScoreMult , "N0" );
			
		case "gpc" :
			return CheckInt( Defines.GizmoPressure , "N0" );
			
		case "hs" :
			return CheckInt( Defines.TopScore , "N0" );


		case "hsm" :
			return CheckInt( Defines.TopScoreWithMinimum , "N0" );

		case "bc" :
			return CheckInt( Defines.Buttons , "N0" );

		case "fba" :
			
			string LastLevelText = string.Empty;
			
			if(LevelParser.LastLoadedLevel == "-1")
				LastLevelText =  LocalizationImporter.Get("LabelDisplay_fba_1");
			else
				LastLevelText = LevelParser.LastLoadedLevel;
			
			 bool HasChangedLastLevel = UpdatedStrings[CurrentIndex] != LastLevelText;
			
			if(HasChangedLastLevel)
				UpdatedStrings[CurrentIndex] = LastLevelText;
			
			return HasChangedLastLevel;
			
		case "ltg" :

			// The chapter comes from the label GameObject's name, and Int32.Parse throws
			// FormatException if that name is not numeric. Example: gate level 20 with current
			// level 23 gives -3, which is clamped to 0.
			int Chapter = System.Int32.Parse(Label.name);

			int gateLevel = LevelSelect.chapterToGateLevel[ Chapter ];
			int difference = gateLevel - LevelSelect.CurrentLevel;
			if(  difference < 0)
			{
				difference = 0;
			}

			return CheckInt( difference , "N0" );


		default :
			// Returns false, so this text reaches the label only when another slot changes in the
			// same pass.
			UpdatedStrings[CurrentIndex] = " unknown command '" + Keyword + "'";
			return false;
		}
	}
	
	/// <summary>
	/// A null slot means the first visit after ReEvaluateLocalization. The slot must have been
	/// filled by the same method, since unboxing an int as float throws InvalidCastException.
	/// </summary>
	bool CheckFloat(float tocheck , string Format)
	{
		if(CachedValues[CurrentIndex] == null || (float)CachedValues[CurrentIndex] != tocheck)
		{
			
			UpdatedStrings[CurrentIndex] = tocheck.ToString(Format);
			CachedValues[CurrentIndex] = tocheck;
			return true;
		}
		return false;
	}
	
	bool CheckInt(int tocheck , string Format)
	{
		if(CachedValues[CurrentIndex] == null || (int)CachedValues[CurrentIndex] != tocheck)
		{
			
			UpdatedStrings[CurrentIndex] = tocheck.ToString(Format);
			CachedValues[CurrentIndex] = tocheck;
			return true;
		}
		return false;
	}

	static Dictionary<string , int> vb;
}
