/*
 * Stores the level, message id and complete-message flag that the Facebook assist screen receives
 * on click. These values are set either from focus arguments or through SetAssistInfo.
 */
using UnityEngine;
using System.Collections;
using System;

public class Button_Gizmo_Assist : ScreenComponent {
	public int Level;
	public bool FromTally = false;
	public string MID = string.Empty;
	
	
	public void SetAssistInfo(bool Win, string MID = "", int level = -2, bool HideFbAssist = false) {
		Set (Win, MID, level, HideFbAssist);
	}
	
	public override void OnFocus (IDictionary args) {
		bool showFbAssist = true;
		if(args.Contains("HideFBAssist"))
			showFbAssist = false;
		// A missing Win key counts as a loss.
		bool DoNotHide = args.Contains("Win") && (bool)args["Win"];
		int Levels = int.Parse(args["Level"].ToString());
		
		Set(DoNotHide,string.Empty,Levels,!showFbAssist);
		if(LevelSelect.openFBA) {
			LevelSelect.openFBA = false;
			Clicked();
		}
		base.OnFocus (args);
	}
	
	private bool ShowCompleteMessage;
	private void Set(bool Win, string MID, int level, bool HideFbAssist) {
		ShowCompleteMessage = false;
		// A loss that came from the tally uses the loaded level. Otherwise a level other than -2
		// is taken as given. If neither applies, Level keeps its old value and the complete
		// message is shown.
		if(FromTally && !Win) {	Level = Spawner.LoadedLevel; } 
		else if (level != -2 && !FromTally) {Level = level;} 
		else { ShowCompleteMessage = true;}
		
		this.MID = MID;
		
		// Hiding the assist, or a level that already has a high score, also turns on the complete
		// message.
		if(!HideFbAssist && Defines.GetHighScore(Level) > 0)
			ShowCompleteMessage = true;
		else if(HideFbAssist) 
			ShowCompleteMessage = true;
	}
	
	public override void Clicked () {
		ScreenManager.AddScreen("FacebookAssist",new Hashtable() { {"Level",Level},{"MID",MID},{"SCM",ShowCompleteMessage}});
	}
}
