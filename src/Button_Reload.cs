/*
 * Restarts play after a level ends. In free mode it removes this screen, and its callback records
 * the score under level -1, grants energy at a threshold, and opens either the challenge reward
 * screen or free-play setup. Otherwise it opens the friend exit screen, or charges energy and
 * reopens the level menu with the level's gizmo screen.
 */
using UnityEngine;
using System.Collections;
using System;

public class Button_Reload : ScreenComponent
{
	public override void Clicked ()
	{
		if(Spawner.IsFreeMode)
		{
			ScreenManager.RemoveScreen(gameObject, d => 
			{
				// Read before SetLevelScore below, so newestHigh compares against the previous
				// best: old 900 and score 1200 give true.
				int oldHigh = Defines.GetHighScore(-1);
				
				bool newestHigh;
				
				if(Spawner.Score > oldHigh)
				{
					newestHigh = true;
				}
				else
				{
					newestHigh = false;
				}
				
				if(Spawner.Score >= Defines.FreePlayScoreForEnergy)
					Defines.Energy += 1;
				
				
				
				Defines.SetLevelScore(-1, Spawner.Score);
				
				// A win condition whose RunCondition returns true marks this as a challenge run.
				bool playingChallenge = Spawner.GameConditions.WC != null && Spawner.GameConditions.WC.RunCondition();
				if(playingChallenge)
				{
					
					ScreenManager.AddScreen("DailyChallengereward",
					new Hashtable()
					{
						{"Won", false},
						{"Level", Spawner.LoadedLevel.ToString()},
						{"NS", newestHigh},
						{"ToLS", true},
						{"Replay", true}
					});
				}
				else
				{
					
					ScreenManager.AddScreen("LevelMenu");
					ScreenManager.AddScreen("GizmoFreePlay",
					new Hashtable()
					{
						{"Level", Spawner.LoadedLevel.ToString()}
					});
				}
				
				
				
				
			}, true);
			
		}
		else
		{
			
			
			if (Spawner.PlayingForFriend != string.Empty)
			{
				ScreenManager.AddScreen("FBAexit",
				new Hashtable()
				{
					{"state", 2},
					{"PFF", Spawner.PlayingForFriend},
					{"IID", Spawner.PFFInboxID},
					{"Level",Spawner.LoadedLevel}
				});
				
			}
			else
			{
				// Energy is charged only while "ObjectiveShow" is not open.
				if (!ScreenManager.Contains("ObjectiveShow")) 
				{
					Defines.Energy--;
				}
				
				
				
				// A char plus a string concatenates, so the key is "IgnoreAd".
				ScreenManager.AddScreen("LevelMenu",
				new Hashtable()
				{
					{'I' + "gnoreAd", true}
				});
				
					
				ScreenManager.AddScreen("Gizmos",
				new Hashtable()
				{
					{"Level", Spawner.LoadedLevel.ToString()}
				});
			}
		}
	}
}
