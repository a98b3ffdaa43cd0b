/*
 * Each time it is enabled, turns on the free play collider only when the current level is above
 * 10, then checks whether the daily challenge may run.
 */
using UnityEngine;

public class Button_FreePlay : ScreenComponent {
	public UISprite roundIcon;
	public UISprite indicator;
	
	void OnEnable() {
		if(LevelSelect.CurrentLevel > 10)
			GetComponent<Collider>().enabled = true;
		else
			GetComponent<Collider>().enabled = false;
		DailyChallengeMAnager.AllowDailyChallenge();
	}
}
