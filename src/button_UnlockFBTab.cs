/*
 * Moves to the current level's chapter, unlocks the level after the gate and removes this screen,
 * with no checks.
 */
using UnityEngine;

public class button_UnlockFBTab : ScreenComponent
{
	
	public override void Clicked ()
	{
			Defines.CurrentChapter = LevelSelect.levelToButton[LevelSelect.CurrentLevel.ToString()].Chapter;
			LevelSelect.Instance.UnlockLevelAfterGate();
			ScreenManager.RemoveScreen(gameObject);
	}
}
