/*
 * Runs the pre-game boost picker. OnFocus reads the level from args, loads its star thresholds,
 * boost list and temporary condition, then sets the stars and target score and configures the
 * boost buttons, preselecting boosts used before. Buttons call AddToSelection and
 * RemoveFromSelection, which cap the selection at two. Clicked passes the chosen boosts to Gizmo,
 * sets the seed and condition on Spawner and starts or loads the level. In game state it then
 * returns to GameView with an objective or the free-play intro and tutorials, and without energy,
 * outside free play (Level "-1"), it opens AddEnergy instead. The static activation lists outlive
 * each screen instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Gridv2;
public class Gizmo_Selector : ScreenComponent {

	public Gridv2.GameData ToPlay;
public UILabel DefaultDescription;

	/// <summary>
	/// Boost ids the player has selected; they persist across visits so OnFocus can preselect them,
	/// and deselecting removes the id.
	/// </summary>
	public static List<int> LastActivated = new List<int>();

	/// <summary>
	/// Filled only through AddFirstActivated and emptied on every Clicked that starts a game.
	/// </summary>
	public static List<int> FirstActivated = new List<int>();
	List<GizsmoSelectButton> Selected = new List<GizsmoSelectButton>();

	public List<GizsmoSelectButton> Buttons = new List<GizsmoSelectButton>();

	NewGame but;

	public string Level;
	public int Score;

	public UISprite Star1;
	public UISprite Star2;
	public UISprite Star3;

	GameObject Icon;
	public Transform IconPosition;

	public UILabel TargetScore;

	public UILabel LevelText;

	/// <summary>
	/// Empty unless args carry "PFF"; when set, the closer opens FBAexit instead of closing, and
	/// Clicked copies it to Spawner.
	/// </summary>
	string PlayingForFriend="";
	string PFFInboxItemID="";

	bool FromTally;

	public GameObject FBA_Banner, FBA_button, FBA_Container;
	public UILabel FBA_Label;

	public GameObject Closer;


	public GameObject DailyChallengeMedallion;




	void Start()
	{
		if(Closer)
		{

			
			NotifyEvents.Create(Closer,"ShortButton").OnClickEvent += () =>
			{
				// Closing while playing for a friend opens FBAexit with state 0 and the friend and
				// inbox ids; Level is parsed as an int here.
				if(PlayingForFriend!="")
				{
					
					var screen = "FBAexit";
					var data = new Hashtable();
					data.Add("state",0);
					data.Add("PFF",PlayingForFriend);
					data.Add("IID",PFFInboxItemID);
					data.Add("Level",int.Parse(Level));
					ScreenManager.AddScreen(screen,data,null);
				}
				else
				{
					ScreenManager.RemoveScreen(gameObject);
				}
			};
		}
	}

	public override void OnFocus(IDictionary args)
	{
		Selected.Clear();
		// Defaults for a new focus; Level stays "-1", free play, when args lack "Level".
		Level = "-1";
		PlayingForFriend = "";
		PFFInboxItemID = "-1";


		// Only the key's presence matters; it makes Clicked load the level directly instead of
		// starting the level transition.
		FromTally = args.Contains ("FromTally");


		int[] SwapTo = null;
		if (args.Contains("Level"))
		{
			Level = (string)args["Level"];
			var tempS = LevelParser.LoadLevelInfo(Level);
			if (tempS!="")
				Console.Log(tempS);



			if (LevelText && Level!="-1")
			{
				LevelText.text = LocalizationImporter.Get("Gizmos_Title").Replace("{cl}",Level);
			}

			ToPlay = null;


			if(args.Contains("PFF"))
			{
				PFFInboxItemID = args["PFFID"].ToString();
				PlayingForFriend = args["PFF"].ToString();
				FBA_Banner.SetActive(true);
				FBA_button.SetActive(false);
			}else
			{
				PlayingForFriend = "";
				PFFInboxItemID = "";
				if(FBA_button)
				{
					FBA_button.SetActive(Defines.IsFBAUnlocked);
				}
				if(FBA_Banner)
				{
					FBA_Banner.SetActive(false);
				}
			}

			
			var stars = Defines.GetHighScore(int.Parse(Level));
			
			int[] GridData;

			
			GridData = LevelParser.Loaded_ScoreInfo(Level);
			Spawner.StarsScores = GridData;
				
			//Boosts
			
			SwapTo = LevelParser.Loaded_BoostInfo(Level);

			// Free play and levels 1000 and up get the fixed boosts 10, 11 and 3; the "-1" test
			// short-circuits before int.Parse.
			if (Level=="-1" || int.Parse(Level)>=1000)
			{
				SwapTo = new int[3]{10,11,3};
			}

            ICondition TempCond = null;
            if (Level != "-1")
            {
                // An empty tempS together with a non-null TempCond enables the icon's collider and
                // tooltip below.
                tempS = LevelParser.GenerateTempWC(out TempCond, Level);
            }

			if (IconPosition)
			{
				if (Icon)
				{
					Destroy(Icon);
				}
				Icon = LevelParser.ButtonForQuest(IconPosition,"Last");

                if (string.IsNullOrEmpty(tempS) && TempCond != null)
                {
                    IconPosition.GetComponent<Collider>().enabled = true;
                    IconPosition.GetComponent<ToolTip>().TooltipID = TempCond.TooltipId;
                    IconPosition.GetComponent<ToolTip>().condition = TempCond;
                }
                else
                {
                    IconPosition.GetComponent<Collider>().enabled = false;
                }

			}


			if (Star1)
			{

				// stars holds the level's high score, and GridData holds three score thresholds;
				// star N lights when the high score exceeds GridData[N-1].
				Star1.enabled = Star2.enabled = Star3.enabled = false;

                int target = stars;

                if (GridData != null)
                {
                    if (stars > GridData[2])
                    {
                        Star3.enabled = true;
                    }
                    if (stars > GridData[1])
                    {
                        Star2.enabled = true;
                    }
                    if (stars > GridData[0])
                    {
                        Star1.enabled = true;
                    }
                }

                if (TempCond != null && TempCond is Condition.Score)
                {
                    target = (int)(TempCond as Condition.Score).score;
                }
                else if (GridData != null)
                {
                    // Checked from the highest threshold down, so the last match wins: with
                    // thresholds 1000, 5000 and 10000 and a best of 6000, the target is 10000.
                    if (stars <= GridData[2])
                        target = GridData[2];
                    if (stars <= GridData[1])
                        target = GridData[1];
                    if (stars <= GridData[0])
                        target = GridData[0];
                }

                // The target never drops below the high score; a best of 12000 past every
                // threshold shows 12000.
                if (target < stars)
				{
					target = stars;
				}

				TargetScore.text = target.ToString("N0");
				
			}
		}
		{


			if (FBA_button)
			{
				// The friend button needs level above 10 or free play and no friend game; the
				// container shows for either.
				FBA_button.SetActive((int.Parse(Level)>10 || Level=="-1") && PlayingForFriend=="");
				FBA_Container.SetActive(PlayingForFriend!="" || FBA_button.activeSelf);
			}
			
			// Every button is hidden first, and only buttons with an entry in SwapTo receive an
			// id.
			for (var i = 0; i < Buttons.Count; i++)
			{
				Buttons[i].gameObject.SetActive(false);
			}
			
			if (SwapTo != null)
			{
				for (var i = 0; i < Buttons.Count; i++)
				{
					if (SwapTo.Length > i)
					{
						Buttons[i].SetId(SwapTo[i]);
						// Boosts picked earlier start selected again while any are left, at most two.
						if ((LastActivated.Contains(SwapTo[i]) || FirstActivated.Contains(SwapTo[i])) && Gizmo.GetCount(SwapTo[i]) > 0 && Selected.Count < 2)
						{
							Buttons[i].SetEnabled(true);
							if (!Selected.Contains(Buttons[i]))
								Selected.Add(Buttons[i]);
						}
						else
						{
							Buttons[i].SetEnabled(false);
						}
					}
				}
			}

		}
		// Refresh after the buttons change so the panel redraws them.
		NGUITools.FindInParents<UIPanel>(gameObject).Refresh(10);
		
	}

	public override void OnUpdate()
	{


		//if player is doing first time gizmo tutorial
		if (Level != string.Empty && 
		    TutorialScreen.CheckForTut("Gizmo") &&
		    Gizmo.IsUnlocked(Buttons[0].GizmoId) &&
		    //if free play
		    Level=="-1")
		{
			// Queues the Gizmo tutorial, id 52, in free play once the first button's boost is
			// unlocked and the tutorial is still pending.
			TutorialScreen.CheckForTutorial("Gizmo",52);
		}
		base.OnUpdate();
	}

	/// <summary>
	/// Boost 10 is never added.
	/// </summary>
	public static void AddFirstActivated(int id)
	{
		if (!FirstActivated.Contains(id) && id!=10)
		{
			FirstActivated.Add(id);
		}
	}

	void OnEnable()
	{
		// Drops selections whose boost count has reached zero since the screen was last shown.
		var toRemove = new List<GizsmoSelectButton>();
		foreach (var s in Selected)
		{
			if (Gizmo.GetCount(s.GizmoId)<=0)
			{
				toRemove.Add(s);
			}
		}

		foreach (var s in toRemove)
		{
			RemoveFromSelection(s,true);
		}
	}

	public override void Clicked()
	{
		// Free play needs no energy; any other level needs Energy above zero or opens AddEnergy.
		if (Defines.Energy>0 || Level == "-1")
		{
			var gizmoIds = new List<int>();

			foreach (var s in Selected)
			{
				gizmoIds.Add(s.GizmoId);

				if (FirstActivated.Contains(s.GizmoId))
				{
					FirstActivated.Remove(s.GizmoId);
					LastActivated.Remove(s.GizmoId);
				}
			}

			 // The loop already removed selected ids from both lists; the rest of FirstActivated
			 // goes too, while LastActivated keeps other ids.
			 FirstActivated.Clear();

			//Called Everytimes It tries to play a game
			Gizmo.SetSelectedGizmos(gizmoIds.ToArray());
			
			// Seed and condition go on Spawner before Clear and the level start so the new game
			// picks them up.
			Spawner.currentSeed = DailyChallengeMAnager.Seed;
			
			Spawner.currentCond = DailyChallengeMAnager.GetTempCondition();
			Spawner.Clear(true);
			// Free-play games are counted: the spreader and fork-zapper unlocks read the count.
			if (Level == "-1")
			{
				MB_Analytics.IncrementPersistantEvent("FreePlayPlay");
			}
			
			
			string ErrorReturn = "";

			// Read before any tutorial is marked, so the callback knows whether FPTut1 was already
			// known when the game started.
			var hadBegfore = Defines.KnownTutorials.Contains("FPTut1");
			if (!FromTally)
			{
				LevelParser.StartLevelTransition(Level);
			}
			else
			{
				ErrorReturn = LevelParser.Load(Level);
			}

			
			if (ErrorReturn!="")
			{
				Console.LogError(ErrorReturn);
			}


			if(ScreenManager.currentState=="Game")
			{
				Debug.Log(hadBegfore);
				// After returning to GameView: the first free play adds FPTut and shows tutorial
				// 100 if there is no free-play high score, and a later one shows tutorial 105
				// once.
				ScreenManager.RemoveToScreenName("GameView",(ScreenDefinition de)=>
				                                 {
					if (Level != "-1")
					{
						
						
						ScreenManager.AddScreen("ObjectiveShow",new Hashtable(){{"Text",Spawner.GameConditions.GenerateObjective()}});
						
					}
					else
					{
						var text = NameLookup.Challenges.Generic.FreePlayBanner;

						ScreenManager.AddScreen("FreePlayStart",new Hashtable(){{"Text",text}});

						Debug.Log(Defines.KnownTutorials.Contains("FPTut")+":"+Defines.KnownTutorials.Contains("FPTut1"));
						if (!Defines.KnownTutorials.Contains("FPTut"))
						{
							Defines.KnownTutorials.Add("FPTut");
							CloudAndPrefs.MarkForSave= true;

							if(Defines.GetHighScore(-1) == 0)
							{
								
								ScreenManager.AddScreen("Tutorial",new Hashtable(){{"TTID", 100}});
							}
						}else
						if (!hadBegfore)
						{
							Defines.KnownTutorials.Add("FPTut1");
							CloudAndPrefs.MarkForSave= true;
							ScreenManager.AddScreen("Tutorial",new Hashtable(){{"TTID",105}});
						}
					}
					
					
					
					
				});

			}

		}
		else
		{
			ScreenManager.AddScreen("AddEnergy");
		}
		// The friend ids are copied even when the AddEnergy branch ran.
		if (PlayingForFriend!="")
		{
			Spawner.PlayingForFriend = PlayingForFriend;
			Spawner.PFFInboxID = PFFInboxItemID;
		}

	}




	public void AddToSelection (GizsmoSelectButton gizsmoSelectButton)
	{
		Selected.Add(gizsmoSelectButton);
		if (!LastActivated.Contains(gizsmoSelectButton.GizmoId))
			LastActivated.Add(gizsmoSelectButton.GizmoId);

		gizsmoSelectButton.SetEnabled(true);
        
		// A third pick evicts the oldest: selecting A, B then C removes A.
		if (Selected.Count > 2)
		{
			RemoveFromSelection(Selected[0],false);
		}
	}

	public void RemoveFromSelection (GizsmoSelectButton gizsmoSelectButton, bool turnonFirst)
	{
		// turnonFirst is not read here.
		LastActivated.Remove(gizsmoSelectButton.GizmoId);
		Selected.Remove (gizsmoSelectButton);
		gizsmoSelectButton.SetEnabled(false);
	}
}
