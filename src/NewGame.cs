/*
 * Starts a new game: a click resets the grid to 9 by 9, the zoom, the current game and the
 * spawner. From the main menu it then opens free play with "Level" -1 and empty conditions;
 * otherwise it adds Destination. On the main menu, a question mark or cloud shows whether free
 * play is unlocked, refreshed on enable and on each cloud sync.
 */
using UnityEngine;
using System.Collections;

public class NewGame : ScreenComponent
{
	public bool ismainmenu;
	public bool Unlock;
	public string Destination;
	
	public GameObject QuestionMark;
	public GameObject Cloud;
	
	void Start()
	{
		if(QuestionMark && ismainmenu)
		{
			CloudAndPrefs.OnSync += UpdateButton;
		}
	}
	
	void Callback(ScreenDefinition def)
	{
		if(ismainmenu)
		{
			// While free play is locked, it shows "FreePlayWait" and skips the rest.
			if(!Defines.IsFreePlayUnlocked)
			{
				ScreenManager.AddScreen("FreePlayWait");
				return;
			}
			
			if(Unlock)
			{
				ScreenManager.RemoveScreen(gameObject);
			}
			
			ScreenManager.AddScreen("GizmoFreePlay",
			new Hashtable()
			{
				{"Level", "-1"}
			});
			Spawner.GameConditions = new Conditions(null, null);
		}
		else
		{
			ScreenManager.AddScreen(Destination);
		}
	}
	
	void OnEnable()
	{
		if(QuestionMark && ismainmenu)
		{
			UpdateButton();
		}
	}
	
	public override void Clicked ()
	{
		Gridv2.Grid.SetGridAttributes(9, 9);
		Initalizer.SetZoom(1, string.Empty);
		Gridv2.Grid.CurrentGame = null;
		Spawner.Clear(true);
		
		Callback(null);
	}
	
	void UpdateButton()
	{
		bool unlocked = Defines.IsFreePlayUnlocked;
		
		QuestionMark.SetActive(!unlocked);
		Cloud.SetActive(unlocked);
	}
}
