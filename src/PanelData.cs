/*
 * Holds the widgets of one HUD panel and refreshes them for the game mode. Record caches the
 * win-condition label position that Reset restores for non-Matches conditions, so Record must run
 * first. Reset hides the stars, empties the bar, sets the limit label and rebuilds the objective
 * icon. BecauseChanges drives SetProgress, SetPressure and GainStar.
 */
using UnityEngine;
using Gridv2;

[System.Serializable]
public class PanelData
{
	public UIPanel Panel;
	public UISprite Star1, Star2, Star3;
	public GameObject ObjectiveGroup, LCJelly;
	public UIFilledSprite ProgressBar, PressureBar;
	public Transform ObjectiveIconPosition;
	private GameObject Icon;
	public UILabel LCType, WCStatus;
	public Transform TimeFreezePosition;
	public ToolTip TP;
	private Vector3 WCstatusCache;
	public void Record ()
	{
		WCstatusCache = WCStatus.transform.localPosition;
	}
	public void Reset()
	{
		if(Star1)
		{
			Star1.enabled = Star3.enabled = Star2.enabled = false;
		}
		if(ProgressBar)
		{
			ProgressBar.fillAmount = 0;
		}
		if(LCType != null)
		{
			if(Spawner.GameConditions.LC is Condition.SpawnCount)
			{
				LCType.text = LocalizationImporter.Get("GameView_Quest_Moves");
			}
			else
			{
				LCType.text =  LocalizationImporter.Get("GameView_Quest_Seconds");
			}
		}
		// The previous objective icon is destroyed, so repeated resets do not stack icons.
		if(Icon)Object.Destroy(Icon);
		if(!Spawner.IsFreeMode)
		{
			Icon = LevelParser.ButtonForChallenge(ObjectiveIconPosition, "Last");
		}
		else
		{
			if(Spawner.GameConditions.WC != null)
			{
				// A Matches win condition gets no icon and a fixed label position; other
				// conditions restore the cached position and add their own icon.
				if(Spawner.GameConditions.WC is Condition.Matches)
				{
					WCStatus.transform.localPosition = new Vector2(-15.4812f, -10.60767f);
				}
				else
				{
					WCStatus.transform.localPosition = WCstatusCache;
					Icon = ButtonCatalog.Get(ObjectiveIconPosition, Spawner.GameConditions.WC.IconName);
				}
			}
		}
	}
	
	public void SetProgress(float r)
	{
		ProgressBar.fillAmount = r;
	}
	
	public void SetPressure(float r)
	{
		PressureBar.fillAmount = r;
	}
	
	public void GainStar(int index)
	{
		// Panels with no Star1 assigned ignore star gains, and indexes outside 0..2 match no case.
		if(!Star1)return;
		switch(index)
		{
		case 0:
			Star1.enabled = true;
			Star1.GetComponent<Animation>().Play();
			AudioLibrary.CreateAudio("GameStar1");
			TimedObject.Create(2, MuckBuddieParticles.GetParticle("InGameStars", Color.white, Star1.transform.position, -1));
			break;
		case 1:
			Star2.enabled = true;
			Star2.GetComponent<Animation>().Play();
			AudioLibrary.CreateAudio("GameStar2");
			TimedObject.Create(2, MuckBuddieParticles.GetParticle("InGameStars", Color.white, Star2.transform.position, -1));
			break;
		case 2:
			Star3.enabled = true;
			Star3.GetComponent<Animation>().Play();
			AudioLibrary.CreateAudio("GameStar3");
			TimedObject.Create(2, MuckBuddieParticles.GetParticle("InGameStars", Color.white, Star3.transform.position, -1));
			break;
		}
	}
}
