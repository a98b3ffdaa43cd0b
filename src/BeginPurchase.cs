/*
 * Runs a store purchase while this screen is shown and hands the result to a caller-supplied
 * callback. OnFocus takes the product ID and the callback from args. Store.Purchase reports back
 * through EndEvent, which starts WaitForTranstition with a state code.
 */
using UnityEngine;
using System.Collections;
using System;

public class BeginPurchase: ScreenComponent
{

	Action<bool> Callback;
	bool success;
	
	public static BeginPurchase Instance;
	
	void Awake () {
		TM = this.transform.root.gameObject.GetComponent<TransitionManager>();
		Instance = this;
	}
	public override void OnFocus(System.Collections.IDictionary args)
	{
		if(args.Contains("ID"))
		{
			int id = (int)args["ID"];
			Exit = false;
			Callback = (Action<bool>)args["CB"];
			
			Store.Purchase(id, EndEvent);
		}
    }
	
	TransitionManager TM;
	
	private void EndEvent(bool suc, int error)
	{
		success = suc;
		
		if(error >= 0)
		{
			StartCoroutine(WaitForTranstition(1)); // No interent connection
		}
		else if(error < 0)
		{
			if(success)
			{
				StartCoroutine(WaitForTranstition(0));
			}
			else
			{
				StartCoroutine(WaitForTranstition(2)); // User canceled
			}
		}
	}
	
	void EndTransition(ScreenDefinition def)
	{
	}
	
	
	public static bool Exit;
	IEnumerator WaitForTranstition(int state)
	{
		while(TM.State != TransitionState.Stable)
		{
			yield return 0;
		}
		switch(state)
		{
		case 0: //Success
			AudioLibrary.CreateAudio("PurchaseComplete");
			ScreenManager.AddScreen("SuccessPurchase", new System.Collections.Hashtable() {{"Temp", true}});
			break;
		case 1: //ERROR
			ScreenManager.AddScreen("CheckConnection");
			break;
		case 2: // CANCELED
			break;
		}
		
		
		// The callback runs only once the top screen is named Loader or Exit is set, and then this
		// screen removes itself.
		while(ScreenManager.TopScreen.name != "Loader" && !Exit)
		{
			yield return 0;
		}
		
		
		Callback(success);
		
		ScreenManager.RemoveScreen(gameObject, EndTransition, true);
	}
}
