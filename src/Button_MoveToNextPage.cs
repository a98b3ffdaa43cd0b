/*
 * With no score on level 1, clears the spawner and starts level 1. Otherwise, it moves level
 * select to the last chapter if level Max-1 is scored, or else runs a chapter transition.
 */
using UnityEngine;

public class Button_MoveToNextPage : ScreenComponent {
	public override void Clicked ()
	{
		LevelSelectSwipe.playButton = true;
		
		if(Defines.GetHighScore(1) == 0) {
			Spawner.Clear(true);
			string error = string.Empty;
				LevelParser.StartLevelTransition("1");
			if(error != string.Empty)
				Console.LogError(error);
		} else {
			LevelSelect.playButton = true;
			
			if(Defines.GetHighScore(LevelSelect.Max-1) > 0) {
				LevelSelect.Instance.LastChapterTransition();
			} else {
				LevelSelect.Instance.ChapterTransition(true); 
			}
		}
	}
}
