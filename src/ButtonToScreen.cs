/*
 * Navigates between screens when clicked: it either quits the app, or removes screens through
 * ScreenManager and then adds the next screen in ExitComplete. OnFocus reads per-button overrides
 * from the screen arguments, keyed "BTS-" plus the object's name, and a "Temp" flag, so focus must
 * come before a click. A TempNextScreen override is added without arguments, while NextScreen gets
 * its arguments from ScreenArgsLookUp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ButtonToScreen : ScreenComponent
{
	//Fill out to go to a new screen
	public string NextScreen = string.Empty;
	//Or to go back
	public bool RemoveThisScreen = true;
	//Or to go back until you hit screen of this name
	public string RemoveToName = string.Empty;
	
	public ScreenArgsLookupType ArgsLookup;
	
	public bool ExitApp = false;
	
	public string TempNextScreen = string.Empty;
	
	bool Temp;
	
	public override void OnFocus (IDictionary args)
	{
		TempNextScreen = string.Empty;
		// Reset first so that an override from an earlier focus does not carry over.
		if( args.Contains ("BTS-" + name))
			TempNextScreen = (string)args["BTS-" + name];
		
		Temp = args.Contains("Temp");
		
		base.OnFocus (args);
	}
	
	public override void Clicked ()
	{
		if(ExitApp)
		{
			Application.Quit ();
			return;
		}
		else
		{
			if(Temp)
			{
				BeginPurchase.Exit = true;
			}
			RunTransition();
		}
		LevelSelectSwipe.buttonPressed = true;
	}
	
	
	public void RunTransition()
	{
		// Precedence runs RemoveToName, then an open NextScreen, then removing this screen, then
		// calling ExitComplete at once. If NextScreen is already on top, nothing happens and
		// ExitComplete is not called.
		if(RemoveToName != string.Empty)
		{
			ScreenManager.RemoveToScreenName(RemoveToName, ExitComplete);
		}
		else if(NextScreen !=  string.Empty && ScreenManager.Contains(NextScreen))
		{
			if(ScreenManager.TopScreenName != NextScreen)
			{
				ScreenManager.RemoveToScreenName(NextScreen, ExitComplete);
			}
		}
		else if(RemoveThisScreen)
		{
			ScreenManager.RemoveScreen (gameObject, ExitComplete);
		}
		else
		{
			ExitComplete(null);
		}
	}
	
	void ExitComplete (ScreenDefinition def)
	{
		Spawner.PlayerTapped = true;
		// TempNextScreen wins over NextScreen: with args {"BTS-Play": "Shop"} on a button named
		// Play, "Shop" is added instead.
		if(TempNextScreen != string.Empty)
		{
			ScreenManager.AddScreen(TempNextScreen);
		}
		else if(NextScreen != string.Empty)
		{
			
			ScreenManager.AddScreen(NextScreen, ScreenArgsLookUp.GetArgs(ArgsLookup));
		}
	}
}
