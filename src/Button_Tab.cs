/*
 * Switches page tabs: a click stores the target screen's name in PageTabulation and starts its tab
 * animation.
 */
using UnityEngine;
using System;

public class Button_Tab : ScreenComponent
{
	public Transform TargetScreen;
	
	public override void Clicked ()
	{
		Console.Log("Clicked Tab");
		PageTabulation.targetTab = TargetScreen.name;
		PageTabulation.Instance.TabAnimation();
	}
	
	/// <summary>
	/// Empty override, so the base OnUpdate does not run.
	/// </summary>
	public override void OnUpdate ()
	{
	}
}
