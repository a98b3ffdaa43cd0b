/*
 * Offers a last chance after losing. Awake wires three buttons: free and ad continue at once,
 * while pay opens the "Loader" screen and continues only on success. OnFocus needs an int under
 * "CallsThisLevel", because a missing key throws on the cast; it then resets state to 0 and shows
 * only that state's button. Continue resumes play by spending a last chance, replacing the current
 * piece, queuing a zapper event and restarting the grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LastChanceButton : ScreenComponent
{
	public UILabel Label;
	public UITexture FbPic;
	
	bool isFree;
	int state = 0;
	
	public GameObject ButtonFree;
	public GameObject ButtonAd;
	public GameObject ButtonPay;
	
	void Awake()
	{
		if(ButtonFree)
		{
			NotifyEvents.Create(ButtonFree, "LongButton").OnClickEvent += () => Continue();
		}
		if(ButtonAd)
		{
			NotifyEvents.Create(ButtonAd, "LongButton").OnClickEvent += () => Continue();
		}
		if(ButtonPay)
		{
			NotifyEvents.Create(ButtonPay, "LongButton").OnClickEvent += () => Purchase();
		}
	}
	
	public override void OnFocus (IDictionary args)
	{
		int CallsThisLevel = (int)args["CallsThisLevel"];
		state = 0;
		if(ButtonFree)
		{
			ButtonFree.SetActive(state == 0);
		}
		if(ButtonAd)
		{
			ButtonAd.SetActive(state == 1);
		}
		if(ButtonPay)
		{
			ButtonPay.SetActive(state == 2);
		}
	}
	
	void Continue ()
	{
		Spawner.GameOverStage = GameState.Play;
		Defines.LastChanceCount--;
		
		string pId = NameLookup.Store.StoreIdentifiers.MoreMoves;
		
		string analytic = NameLookup.Store.AnalyticNames.MoreMoves;
		
		string extra = string.Empty;
		switch(state)
		{
		case 0:
			extra = "Free";
			break;
		case 1:
			extra = "Ad";
			break;
		case 2:
			extra = "Purchase";
			break;
		}
						
		// The current piece is taken out of the spawned list and destroyed before SpawnNew, so it
		// is not left beside the new one.
		if(Spawner.Instance.Current)
		{
			Spawner.Instance.Spawned.Remove(Spawner.Instance.Current.gameObject);
			Spawner.Instance.Current.ImmediateDestory();
			Spawner.Instance.Current = null;
		}							
						
		Spawner.SpawnNew();
		Spawner.GameConditions.LastChance();
							
		// Free mode queues a Top4 zapper; other modes queue Top2.
		if(Spawner.IsFreeMode)
		{
			Gridv2.Grid.AddEvent(new Gridv2.GridEvents.ForkZapper(Gridv2.GridEvents.ForkZapper.FType.Top4));
		}
		else
		{
			Gridv2.Grid.AddEvent(new Gridv2.GridEvents.ForkZapper(Gridv2.GridEvents.ForkZapper.FType.Top2));
		}
		
		// The screen is removed before the grid resumes.
		ScreenManager.RemoveScreen(gameObject);
		Gridv2.Grid.Play();
	}
	
	void Purchase ()
	{
		string screen = "Loader";
		Hashtable table = new Hashtable();
		table.Add("ID", 12);
		// A failed or cancelled purchase does nothing, and the screen stays open.
		table.Add("CB", new Action<bool>( b => 
		{
			if(b)
			{
				Continue();
			}
		}));
		ScreenManager.AddScreen(screen, table);
	}
}
