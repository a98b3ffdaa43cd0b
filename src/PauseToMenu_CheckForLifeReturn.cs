/*
 * Chooses where the pause menu's exit leads. With ObjectiveShow open it goes to FBAexit state 3 or
 * LevelMenu, and when playing for a friend to FBAexit state 1. In free mode it saves the score
 * first, then shows the reward screen or LevelMenu. Otherwise it closes itself and opens
 * PauseMenuSure.
 */
using System.Collections;
using UnityEngine;

public class PauseToMenu_CheckForLifeReturn : ScreenComponent {
	
	public override void Clicked ()
	{
		if(ScreenManager.Contains("ObjectiveShow"))
		{
			if(Spawner.PlayingForFriend != string.Empty)
			{
				ScreenManager.AddScreen("FBAexit", new Hashtable{
					{"state" , 3}
				});
			}
			else
			{
				ScreenManager.AddScreen("LevelMenu");
			}
			
		}
		else if(Spawner.PlayingForFriend != string.Empty)
		{
			ScreenManager.AddScreen("FBAexit", new Hashtable{
				{"state" , 1}
			});
		}
		else if(Spawner.IsFreeMode)
		{
			int High = Defines.GetHighScore(-1);
			bool NewHigh;

			// NewHigh is taken before SetLevelScore, so it compares against the previous best.
			if(Spawner.Score > High)NewHigh = true;
			else NewHigh = false;

			// Reaching FreePlayScoreForEnergy grants exactly one energy per exit.
			if(Spawner.Score >= Defines.FreePlayScoreForEnergy)
			{
				Defines.Energy++;
			}

			Defines.SetLevelScore(-1 , Spawner.Score);
			
			if(Spawner.GameConditions.WC != null && Spawner.GameConditions.WC.RunCondition()){
				ScreenManager.AddScreen ("DailyChallengereward" , new Hashtable{
					{"Won", false},
					{"Level", Spawner.LoadedLevel.ToString()},
					{"NS" , NewHigh},
					{"ToLS" , true}
				});
			}
			else{
				ScreenManager.AddScreen("LevelMenu");	
			}
		}
		else
		{
			ScreenManager.RemoveScreen(gameObject);
			ScreenManager.AddScreen("PauseMenuSure");
		}

		
		
	}
	
}
