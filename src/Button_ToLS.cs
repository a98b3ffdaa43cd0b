/*
 * Leaves for level select: it clears the level-transition flag and checks the music, then plays
 * "BeGoneUI" from "Gate" or marks main menu cancelled from "TallyQuest".
 */
using UnityEngine;
using System.Collections.Generic;

public class Button_ToLS : ScreenComponent
{
	public override void Clicked ()
	{
		ScreenManager.LevelTransition = false;
		ScreenManager.SongCheck();
		
		if(ScreenManager.TopScreenName == "Gate")
		{
			PageTabulation.Instance.holder.GetComponent<Animation>().Play("BeGoneUI");
			
			List<string> UnfinishedChallenges = new List<string>();
			foreach (string s in LoadChallengeIcons.chapterChallenges[Defines.CurrentChapter])
			{
				// A challenge counts as finished only when its score is exactly 1.
				if(Defines.GetChallengeScore(int.Parse(s)) != 1){	UnfinishedChallenges.Add(s);}
			}
		}
		else if (ScreenManager.TopScreenName == "TallyQuest")
		{
			LevelSelect.mainMenuCancelled = true;
		}
	}
}
