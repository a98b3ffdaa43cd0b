/*
 * OnFocus sets IsEnabled before the base focus logic runs. Clicked is overridden with an empty
 * body, so clicks never reach the base handling.
 */
using System.Collections;
using UnityEngine;

public class TwitterPost : ScreenComponent {
	
	public string Message;
	
	public bool Running;

	public bool IsDailyChallengeBrag = true;

	public override void OnFocus (IDictionary args)
	{
		IsEnabled = true;
		base.OnFocus (args);
	}
	public override void Clicked ()
	{
	}
}
