/*
 * On focus, shows or hides its own GameObject by Type: 1 follows AllowSwap, 2 follows DebugBuild,
 * and any other value needs free mode, a win condition and LoadedLevel below 1000.
 */
using System.Collections;
using UnityEngine;

public class OnFocustoggleActive : ScreenComponent {
	
	public int Type;
	public bool IsFBConnect;

	public override void OnFocus (IDictionary args)
	{
		if(Type == 1)
		{
			gameObject.SetActive( DailyChallengeMAnager.AllowSwap );
		}
		else if(Type == 2)
		{
			gameObject.SetActive(Defines.DebugBuild);
		}
		else
		{
			gameObject.SetActive(Spawner.IsFreeMode && Spawner.GameConditions.WC != null && Spawner.LoadedLevel < 1000);
		}
		base.OnFocus (args);
	}
}
