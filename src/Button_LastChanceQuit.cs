/*
 * Quits from the last-chance screen. For level -1, it records the score and then shows the daily
 * challenge reward if the daily condition runs; otherwise it shows the boost unlock or the quest
 * tally screen with the end-game stats. For any other level, it removes this screen and then shows
 * the end-game banner.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class Button_LastChanceQuit : ScreenComponent {
	public override void OnFocus (IDictionary args)
	{
		// The parent stays hidden only when IsTut is present and true.
		this.gameObject.transform.parent.gameObject.SetActive(!args.Contains("IsTut") || !(bool)args["IsTut"]);
	}
	private static Action<ScreenDefinition> uo;
	public override void Clicked ()
	{
		if(Spawner.LoadedLevel == -1) {
			Defines.SetLevelScore(-1,Spawner.Score);
			//=====================Daily Challenge============================
			bool DoDailyChallenge = Spawner.GameConditions.WC != null && Spawner.GameConditions.WC.RunCondition();
			if(DoDailyChallenge) {
				ScreenManager.AddScreen("DailyChallengereward",Spawner.EndGameStats);
			} else {
				float Day = 0;
				if(Spawner.GameConditions.WC != null) {
					Day = Spawner.GameConditions.WC.GetProgress();
				}
				
				//=======================Unlocks===============================
				if((bool)Spawner.EndGameStats["UnlockBoost"])
					ScreenManager.AddScreen("UnlockBoosts",Spawner.EndGameStats);
				else
					ScreenManager.AddScreen("TallyQuest",Spawner.EndGameStats);
			}
		} else {
			ScreenManager.RemoveScreen(this.gameObject,(args) => {
				ScreenManager.AddScreen("EndGameBanner",Spawner.EndGameStats);
			});
		}
	}
}
