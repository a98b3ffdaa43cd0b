/*
 * Shows a reward count one below its final value until IncrementText reveals the full value. The
 * value is read on the first update after focus: id -1 reads Moves5, and other ids take the daily
 * reward amount plus one. Either way the challenge is then marked for completion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DelayIncrementOfPowerup : ScreenComponent
{
	public int ID;
	public UILabel Text;
	int CurrentAmount;
	
	bool waitOne;
	public override void OnFocus (IDictionary d)
	{
		waitOne = true;
	}
	
	public override void OnUpdate ()
	{
		if(waitOne)
		{
			waitOne = false;
			if(ID == -1)
			{
				CurrentAmount = Defines.Moves5;
			}
			else
			{
				CurrentAmount = DailyChallengeMAnager.CurrentAmountForReward() + 1;
			}
			DailyChallengeMAnager.MarkForCompletion();
			// With a reward amount of 3, CurrentAmount is 4, so the label shows 3 until
			// IncrementText shows 4.
			Text.text = (CurrentAmount - 1).ToString();
		}
	}
	
	public void IncrementText()
	{
		Text.text = CurrentAmount.ToString();
	}
	
	public void SpawnParticle(string Event)
	{
		// The particle is destroyed two seconds after it spawns.
		Destroy(ParticleCatalog.GetParticle(Event, transform.position), 2);
	}
}
