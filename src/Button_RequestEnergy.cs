/*
 * Energy request screen: OnFocus shows the group for four or fewer energy or for more than four,
 * and plays a sound at zero. Both close buttons call LookForFP, which removes the screen and, on
 * alternate closes, may offer free play for energy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Button_RequestEnergy : ScreenComponent
{
	public GameObject FourMinus;
	public GameObject FivePlus;
	
	public GameObject FourClose;
	public GameObject FiveClose;

	
	string[] IDs;
	
	void Awake()
	{
		// Both close buttons are wired only when FourClose is set.
		if (FourClose) 
		{
			NotifyEvents.Create(FourClose, "ShortButton").OnClickEvent += LookForFP;
			NotifyEvents.Create(FiveClose, "ShortButton").OnClickEvent += LookForFP;		
		}
	}
	
	int count;
	
	void LookForFP()
	{
		ScreenManager.RemoveScreen(gameObject);
		
		// count cycles 0, 1, 0: the first close clears the spawner if free play is unlocked and
		// energy is under 5, adding "PlayFPForEnergy" only while level select is active; the
		// second close skips this.
		if (count == 0 && Defines.IsFreePlayUnlocked && Defines.Energy < 5) 
		{
			Spawner.Clear(true);
			if(LevelSelect.Instance.transform.root.gameObject.activeSelf)
				ScreenManager.AddScreen("PlayFPForEnergy");
		}
		
		count++;
		
		if (count == 2)
			count = 0;
	}
	
	public override void OnFocus (IDictionary args)
	{
		if(FourMinus)
		{
			FourMinus.SetActive(Defines.Energy <= 4);
			FivePlus.SetActive(Defines.Energy > 4);
		}
		if (Defines.Energy == 0) 
		{
			AudioLibrary.CreateAudio("ZeroEnergy");
		}
		base.OnFocus (args);
		
	}
	
	/// <summary>
	/// Yields null for any object that is not a string.
	/// </summary>
	public static string ObjectToString(object o) 
	{
	    return o as string;
	}
	
	
}
