/*
 * Starts a store purchase of ItemToPurchase through the "Loader" screen, passing the item id and
 * OnFinish as callback. Buttons under the whole root stay disabled until OnFinish re-enables them;
 * success marks cloud data for saving and can close the screen. Cheat unlocks the item for free
 * instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Button_PurchaseItem : ScreenComponent
{
	public int ItemToPurchase;
	bool UsedOnce;
	
	/// <summary>
	/// When set, clicks after the first are ignored until OnFocus clears UsedOnce.
	/// </summary>
	public bool OnlyOncePerScreenshow;
	public bool ExitOnSuccess;
	public bool Cheat;
	public override void OnFocus (System.Collections.IDictionary args)
	{
		UsedOnce = false;
		base.OnFocus (args);
	}
	public override void Clicked ()
	{
		if(Cheat)
		{
			Store.UnlockForFree(ItemToPurchase);
			if(ExitOnSuccess)
			{
				ScreenManager.RemoveScreen(gameObject);
			}
			return;
		}
		if(UsedOnce && OnlyOncePerScreenshow)
			return;
		
		UsedOnce = true;
		
		ScreenManager.DisableButtonsOn(gameObject.transform.root.gameObject);
		Hashtable table = new Hashtable();
		table.Add ("ID", ItemToPurchase);
		table.Add ("CB", new Action<bool>(OnFinish));
		ScreenManager.AddScreen("Loader", table);
	}
	
	void OnFinish(bool success)
	{
		// Re-enabled whether or not the purchase succeeded.
		ScreenManager.EnableButtonsOn(gameObject.transform.root.gameObject);
		if(success)
		{
			Console.Log("Success!!");
			CloudAndPrefs.MarkForSave = true;
			
			if(ExitOnSuccess)
			{
				ScreenManager.RemoveScreen(gameObject);
			}
		}
		else
		{
			
		}
		
	}
}
