/*
 * Shows a reward counter one below the stored amount after the screen gains focus, then lets
 * animation events raise it to the full amount and spawn a particle that lasts two seconds.
 */
using UnityEngine;
using System.Collections;
using System;

public class BragRewardIncrement : ScreenComponent {

	public UILabel Text;
	private int CurrentAmount;
	private bool waitOne;
	
	public override void OnFocus (IDictionary d) {
		waitOne = true;
	}
	
	public override void OnUpdate () {
		if(waitOne) {
			waitOne = false;
			Console.Log("waitOne --- " + Defines.ShockAWatt);
			CurrentAmount = Defines.ShockAWatt;
			// The display starts one lower so IncrementText shows the step up, e.g. a stored 5
			// first shows 4, then 5.
			Text.text = (CurrentAmount-1).ToString();
		}
	}
	
	public void IncrementText() {
		Console.Log("Increment = " + CurrentAmount + " ; " + Defines.ShockAWatt);
		Text.text = CurrentAmount.ToString();
	}
	
	public void SpawnParticle(string Event) {
		GameObject.Destroy(ParticleCatalog.GetParticle(Event,transform.position),2f);
	}
}
