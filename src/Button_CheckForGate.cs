/*
 * A click opens the Gate screen unless it is already active.
 */
using UnityEngine;

public class Button_CheckForGate : ScreenComponent {
 	public override void Clicked ()
	{
		if(!ScreenManager.GetScreen("Gate").activeSelf) {
			ScreenManager.AddScreen("Gate");
		}
	}
}
