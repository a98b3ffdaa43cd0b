/*
 * Checks whether every challenge in the current chapter is finished; if so, it moves to the
 * current level's chapter, unlocks the level after the gate and removes this screen. Either way it
 * then adds "LevelMenu".
 */
using UnityEngine;
using System.Collections.Generic;

public class Button_UnlockChallengeTab : ScreenComponent
{
	
	public override void Clicked ()
	{
		PageTabulation.Instance.holder.GetComponent<Animation>().Play("BeGoneUI");
			List<string> UnfinishedChallenges = new List<string>();
			foreach (string s in LoadChallengeIcons.chapterChallenges[Defines.CurrentChapter])
			{
				if(Defines.GetChallengeScore(int.Parse(s)) != 1){	UnfinishedChallenges.Add(s);}
			}
			if(UnfinishedChallenges.Count == 0)
			{
				// The chapter comes from the button mapped to the current level's string form.
				Defines.CurrentChapter = LevelSelect.levelToButton[LevelSelect.CurrentLevel.ToString()].Chapter;
				LevelSelect.Instance.UnlockLevelAfterGate();
				ScreenManager.RemoveScreen(gameObject);
			}
		ScreenManager.AddScreen("LevelMenu");
	}
}
