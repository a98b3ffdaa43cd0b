/*
 * Grants one energy when the screen gains focus, and on click opens the boost-unlock screen or the
 * quest tally, chosen by the end-game stats' UnlockBoost flag.
 */
using UnityEngine;
using System.Collections;

public class AwardEnergy : ScreenComponent 
{
	public override void OnFocus (System.Collections.IDictionary args)
	{
		Defines.Energy++;
		
		base.OnFocus(args);
	}
    
	public override void Clicked ()
    {
        if((bool)Spawner.EndGameStats["UnlockBoost"])
        {
            ScreenManager.AddScreen("UnlockBoosts", Spawner.EndGameStats);
        }
        else
        {
            ScreenManager.AddScreen("TallyQuest", Spawner.EndGameStats);
        }
    }
}
