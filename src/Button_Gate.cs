/*
 * A click opens the Loader screen with the product id and a callback, and sets a pending flag that
 * makes further clicks return early. It also disables buttons on this object until the callback
 * runs. On success, the current chapter is taken from the current level's button, the level after
 * the gate is unlocked, and this screen closes.
 */
using UnityEngine;
using System.Collections;
using System;

public class Button_Gate : ScreenComponent {
	private int ObjID = 14;
	private bool InPurchase = false;
	public override void Clicked ()
	{
		if(InPurchase)
			return;
		if(Store.CanPurchase(ObjID)) {
			InPurchase = true;
			ScreenManager.DisableButtonsOn(this.gameObject,true);
			Console.Log("Beginning Purchase");
			ScreenManager.AddScreen("Loader",new Hashtable() {{"ID",ObjID},{"CB",new System.Action<bool>(CallBack)}});
		} else {
			Console.Log("Unable to purchase paywall....Editor?");
		}
	}
	
	private void CallBack(bool s) {
		ScreenManager.EnableButtonsOn(this.gameObject,true);
		InPurchase = false;
		if(s) {
			Success();
		}
	}
	
	#region Unlocking Logic
		private void Success() {
			Defines.CurrentChapter = LevelSelect.levelToButton[LevelSelect.CurrentLevel.ToString()].Chapter;
			LevelSelect.Instance.UnlockLevelAfterGate();
			ScreenManager.RemoveScreen(this.gameObject,null,true);
		}
	#endregion
	
}
