/*
 * Lets the player pick up to two boosts before starting a challenge level. OnFocus gives fixed
 * boost ids to the first buttons and preselects those in the static LastActivated list that still
 * have stock, so choices carry across showings. Clicked loads the current challenge's level info,
 * hands the selected ids to Gizmo, clears the spawner and starts the level transition before
 * removing this screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

public class Button_PlayChallenge : ScreenComponent
{
	public string Level;
	List<PaywallGizmoSelect> Selected = new List<PaywallGizmoSelect>();
	/// <summary>
	/// Static, so all instances share it and it lasts between showings; it holds ids, not buttons.
	/// </summary>
	static List<int> LastActivated = new List<int>();
	
	public List<PaywallGizmoSelect> Buttons = new List<PaywallGizmoSelect>();
	public override void OnFocus (IDictionary args)
	{
		Selected.Clear();
		int[] options = new int[] { 11, 10, 3 };
		
		// Every button is hidden first, before any id is assigned.
		for (int i = 0; i < Buttons.Count; i++)
		{
			Buttons[i].gameObject.SetActive(false);
		}
		
		if (options != null)
		{
			for (int i = 0; i < Buttons.Count; i++)
			{
				// With three ids and four buttons, the fourth button gets no id.
				if (options.Length > i)
				{
					Buttons[i].SetId(options[i]);
					// A button is highlighted if its id was picked before, even with zero stock,
					// but then it is not added to Selected.
					Buttons[i].SetEnabled(LastActivated.Contains(options[i]));
					// Boosts picked earlier start selected again and are sent as shown: checked
					// while any are left.
					if (LastActivated.Contains(options[i]) && Gizmo.GetCount(options[i]) > 0)
						Selected.Add(Buttons[i]);
				}
			}
		}
		NGUITools.FindInParents<UIPanel>(gameObject).Refresh(10);
	}
	
	public override void Clicked ()
	{
		Level = LoadChallengeIcons.CurrentSelection.challengeName;
		
		try 
		{
			// A failure here is only logged; the transition below still runs.
			string ignored = LevelParser.LoadLevelInfo(Level, false);
		}
		catch (Exception e)
		{
			Console.Log(e.ToString());
		}
		List<int> gizmos = new List<int>();
		
		foreach(PaywallGizmoSelect item in Selected)
		{
			gizmos.Add(item.GizmoId);
		}
		
		Gizmo.SetSelectedGizmos(gizmos.ToArray());
		Spawner.Clear(true);
		string message = string.Empty;
		
		LevelParser.StartLevelTransition(Level);

		if(message != string.Empty)
			Console.LogError(message);
		
		PageTabulation.playingChallenge = true;
		GetComponent<Collider>().enabled = true;
		ScreenManager.RemoveScreen (gameObject);		
	}
	
	public void AddToSelection(PaywallGizmoSelect gizsmoSelectButton)
	{
		Selected.Add (gizsmoSelectButton);
		if (!LastActivated.Contains(gizsmoSelectButton.GizmoId))
			LastActivated.Add(gizsmoSelectButton.GizmoId);
		gizsmoSelectButton.SetEnabled (true);
		// At most two picks: a third drops the oldest, Selected[0], from both lists and
		// unhighlights it.
		if (Selected.Count > 2)
		{
			RemoveFromSelection(Selected[0], false);
		}
	}
	public void RemoveFromSelection(PaywallGizmoSelect gizsmoSelectButton, bool turnonFirst)
	{
		LastActivated.Remove(gizsmoSelectButton.GizmoId);
		Selected.Remove(gizsmoSelectButton);
		gizsmoSelectButton.SetEnabled(false);
	}
	
}
