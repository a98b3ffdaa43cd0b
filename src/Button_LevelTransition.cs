/*
 * Flags a level transition, then opens the level menu. The menu is told to go to the next level
 * only when the level after the loaded one is unlocked.
 */
using UnityEngine;
using System.Collections;

public class Button_LevelTransition : ScreenComponent {
	public override void Clicked ()
	{
		ScreenManager.LevelTransition = true;
		if(LevelSelect.Instance.IsUnlocked(Spawner.LoadedLevel+1)) {
			ScreenManager.AddScreen("LevelMenu",new Hashtable() {{"GoToNext",Spawner.LoadedLevel}});
		} else {
			ScreenManager.AddScreen("LevelMenu");
		}
	}
}
