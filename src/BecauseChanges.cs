/*
 * Drives the in-game HUD: it chooses the level or free-play panel, fills the score bar, lights
 * stars as thresholds pass, eases the objective bar and shows gizmo icons. Awake caches both
 * panels and hides them. Reset chooses the panel from Spawner.IsFreeMode and places the stars;
 * Update calls Reset while no panel is active. Each frame, Update then reads the shared Spawner
 * state. The active panel is static, so the static StartFreeze can reach it without an instance.
 */
using UnityEngine;
using System.Collections.Generic;
using Gridv2;

public class BecauseChanges : MonoBehaviour
{
    public PanelData GamePanel, FreePlayPanel;
	public static PanelData Active = null;
	public GameObject JigglePopup;
	public static BecauseChanges Instance;
	
	float CachedScore = 0;
	int[] Scores;
	
	void Awake () 
	{
		Instance = this;
		GamePanel.Record();
		FreePlayPanel.Record();
		GamePanel.Panel.gameObject.SetActive(false);
		FreePlayPanel.Panel.gameObject.SetActive(false);
	}

	int currentIndex = 0;
	
	float Progress = 0, CachedProgress = 0,
		  starTwoRat, starOneRat;

    public List<GameObject> IconPos = new List<GameObject>();
	private string iconToDestroy = string.Empty;
	public static void StartFreeze()
	{
		AudioInstance ai = AudioLibrary.CreateAudio("FreezeTime");
		GameObject particle = MuckBuddieParticles.GetParticle("TimeFreezer", Color.white, Active.TimeFreezePosition.position, -1);
		particle.transform.parent = Active.TimeFreezePosition;
		particle.transform.localPosition = Vector2.zero;
		TimedObject.Create(15, particle);
		TimedObject.Create(15, ai.gameObject);
		
	}
	
	public void LC_Jelly_State(bool state)
	{
		if(!Active.LCJelly)return;
		if(state)
		{
			Active.LCJelly.GetComponent<Animation>().Play();
		}
		else
		{
			// Stopping, replaying, sampling and stopping again leaves the jelly posed at the
			// clip's first frame rather than mid-animation.
			Active.LCJelly.GetComponent<Animation>().Stop();
			Active.LCJelly.GetComponent<Animation>().Play();
			Active.LCJelly.GetComponent<Animation>().Sample();
			Active.LCJelly.GetComponent<Animation>().Stop();
		}
	}
	
	/// <summary>
	/// Places the three stars on a 170-unit bar. Star one sits at its score's share of the
	/// star-three score, clamped to 25–35% of the bar. Star two sits proportionally in the
	/// remaining span, kept 42 units from star one and from the bar's end. For scores 100, 200 and
	/// 400, star one lands at 42.5 and star two at 42.5 + (100/300) * 127.5 = 85, ratio 0.5.
	/// </summary>
	void SetStarsPos(int[] scores)
	{
		// configure positions
		float nBarWidth = scores[2];
		
		float barWidth = 170f;
		float barStart = 0f;
		float barOffset = barWidth - barStart;
		float starOneScore = scores[0];
		float starTwoScore = scores[1];
		float starThreeScore = scores[2];
		
		float starOnePos = starOneScore / starThreeScore;
		
		float RightBarBoarder = 0.35f;
		float LeftBarBoarder = 0.25f;
		
		if(starOnePos > RightBarBoarder)
		{
			starOnePos = RightBarBoarder;
		}
		else if(starOnePos < LeftBarBoarder)
		{
			starOnePos = LeftBarBoarder;
		}
		
		
		starOneRat = starOnePos;
		
		// Set star one pos
		float starOnePosFinal = barOffset * starOnePos;
				
		// configure star two pos
		float starOneRemain = starThreeScore - starOneScore;
		float starTwoOneRemain = starTwoScore - starOneScore;
		
		float stretchSize = barWidth - starOnePosFinal;
		
		float pbRat = starTwoOneRemain / starOneRemain;
		
		float starTwoPos = pbRat * stretchSize + starOnePosFinal;
		
		
		float wiggle = 42f;
		
		float startPosHolder = starOnePosFinal + wiggle;
		float endPosHolder = barWidth - wiggle;
		
		if(starTwoPos < startPosHolder)
		{
			starTwoPos = startPosHolder;
			
		}else if(starTwoPos > endPosHolder)
		{
			starTwoPos = endPosHolder;
		}

		starTwoRat = starTwoPos / barOffset;
		
		Active.Star3.transform.parent.localPosition = new Vector2(barWidth, 0f);
		Active.Star2.transform.parent.localPosition = new Vector2(starTwoPos, 0f);
		Active.Star1.transform.parent.localPosition = new Vector2(starOnePosFinal, 0f);
	}
	
	private bool needGizmoIcons;
	public void RemoveIcon(string s)
	{
		TimedObject.Create(2, MuckBuddieParticles.GetParticle("GizmoIcon", Color.white, Icons[s].transform.position, -1));
		
		Icons[s].GetComponent<Animation>().Play("BeGone");
		iconToDestroy = s;
	}
	
	void ClearIcons ()
	{
		iconToDestroy = string.Empty;
		if(Icons.Count > 0)
		{
			foreach(string s in Icons.Keys)
			{
				Object.Destroy(Icons[s]);
			}
			Icons.Clear();
		}
	}
	
	public static Dictionary<string, GameObject> Icons = new Dictionary<string, GameObject>();
	
	public void Reset()
	{
		// A value of -1 makes the score comparison in Update fail for a score of zero, so the bar
		// and stars refresh on the next frame.
		CachedScore = -1;
		currentIndex = 0;
		CachedProgress = Progress = 0;
		Scores = Spawner.StarsScores;
		
		PanelData previous = Active;
		if(Spawner.IsFreeMode)
		{
			// Free play rebuilds the gizmo icons, so the static dictionary is emptied first;
			// otherwise Add in Update would throw on a name already present.
			ClearIcons();
			Active = FreePlayPanel;
			Active.ObjectiveGroup.SetActive(Spawner.GameConditions.WC != null);
			needGizmoIcons = true;
		}
		else
		{
			Active = GamePanel;
			Active.ObjectiveGroup.SetActive(!Spawner.IgnoreLoseCondition);
			needGizmoIcons = false;
			
			SetStarsPos(Scores);
		}
		
		if(previous != null && previous != Active)
			previous.Panel.gameObject.SetActive(false);
		
		Active.Reset();
		Active.Panel.gameObject.SetActive(true);
		if(GameviewFPObjective.Instance != null)
			GameviewFPObjective.Instance.Reset();
	}
	
	float CachedXPosition;
	public void Update()
	{
		if(Active == null) Reset();
		if(CachedScore != Spawner.Instance.cachedScore)
		{
			
			int freePlayDCGoal = 1;
			if(Spawner.IsFreeMode)
			{
				freePlayDCGoal = Defines.TopScoreWithMinimum;
				if(freePlayDCGoal == 0)freePlayDCGoal = 1;
			}
			else
			{
				freePlayDCGoal = Scores[2];
				float condscore = Mathf.Clamp(Spawner.Instance.cachedScore, 0, freePlayDCGoal);
				// Each star whose threshold the cached score was below and the clamped new score
				// reaches is awarded in order. One large jump can therefore light several stars,
				// and the index stops at 2.
				while(CachedScore < Scores[currentIndex] && condscore >= Scores[currentIndex])
				{
					// calculate new star
					Active.GainStar(currentIndex);
					currentIndex++;
					if(currentIndex > 2)
					{
						currentIndex = 2;
						break;
					}
				}
				
				int starOneScore = Scores[0];
				int starTwoScore = Scores[1];
				CachedScore = Spawner.Instance.cachedScore;
				// The fill is piecewise linear: scores up to star one map to 0..starOneRat, star
				// one to two map to starOneRat..starTwoRat, and the rest up to the star-three
				// score map to starTwoRat..1. With the scores above, 300 gives 0.5 + 0.5 * 0.5 =
				// 0.75.
				if(currentIndex > 1)
				{
					if(CachedScore >= starTwoScore)
					{
						Active.SetProgress(starTwoRat + (1f - starTwoRat) * ((CachedScore - starTwoScore) / ((float)freePlayDCGoal - (float)starTwoScore)));
					}
					else
					{
						Active.SetProgress(starOneRat + (starTwoRat - starOneRat) * ((CachedScore - starOneScore) / ((float)starTwoScore - (float)starOneScore)));
					}
				}
				else if(currentIndex == 1)
				{
					if(CachedScore >= starOneScore)
					{
						Active.SetProgress(starOneRat + (starTwoRat - starOneRat) * ((CachedScore - starOneScore) / ((float)starTwoScore - (float)starOneScore)));
					}
					else
					{
						Active.SetProgress(starOneRat * (CachedScore/(float)starOneScore));
					}
				}
				else
				{
					Active.SetProgress(starOneRat * (CachedScore / (float)starOneScore));
				}
			}
		}
		
		if(Spawner.IsFreeMode)
		{
			Active.SetPressure(Spawner.Instance.currentPressure / Gridv2.Grid.CurrentVars.PressureMax);
		}
		
		if(Spawner.GameConditions.WC != null)
			Progress = Spawner.GameConditions.WC.GetProgress();
		if(CachedProgress != Progress)
		{
			// playsound is read before the step, so the completion effects fire on the frame the
			// bar moves to 1.
			bool playsound = CachedProgress != 1;
			// The gap closes at a rate scaled by AnimationSpeed over 0.3 seconds. The value snaps
			// to the target within 0.02 and is clamped if it passes it upward.
			float plus = (Progress - CachedProgress) * Gridv2.Grid.AnimationSpeed;
			CachedProgress += plus * (Time.deltaTime / .3f);
			if(Mathf.Abs(Progress - CachedProgress) < .02f) CachedProgress = Progress;
			if(CachedProgress > Progress) CachedProgress = Progress;
			if(CachedProgress == 1 && playsound)
			{
				AudioLibrary.CreateAudio("ObjectiveComplete");
				TimedObject.Create(2, ParticleCatalog.GetParticle("DCInGame", Active.ObjectiveIconPosition.position));
				
				if(Spawner.LoadedLevel == -1)
					Gridv2.Grid.AddEvent(new Gridv2.GridEvents.DCWinEvent());

			}
		}
		
	    
		if(Spawner.ActiveGizmos.Count > 0 && needGizmoIcons)
		{
			needGizmoIcons = false;
			
			GameObject icon;
			// A single gizmo goes to the third slot, while several fill the slots from the first.
			// IconPos therefore needs at least three entries, and as many as there are gizmos.
			if(Spawner.ActiveGizmos.Count == 1)
			{
				icon  = ButtonCatalog.Get(IconPos[2].transform, Spawner.ActiveGizmos[0]);
				
				Icons.Add(Spawner.ActiveGizmos[0], icon);
				
				icon.GetComponent<Animation>().Play("Become");
				icon.GetComponent<Animation>().PlayQueued("BoostIdle2");
			}
			else
			{
				for(int i = 0; i < Spawner.ActiveGizmos.Count; ++i)
				{
					icon  = ButtonCatalog.Get(IconPos[i].transform, Spawner.ActiveGizmos[i]);
					
					Icons.Add(Spawner.ActiveGizmos[i], icon);
					
					icon.GetComponent<Animation>().Play("Become");
					icon.GetComponent<Animation>().PlayQueued("BoostIdle2");
				}
			}
			
		}
		
		// A removal queued by RemoveIcon waits until the icon's BeGone animation stops before the
		// object and its dictionary entry are dropped.
		if(!string.IsNullOrEmpty(iconToDestroy))
		{
			if(!Icons[iconToDestroy].GetComponent<Animation>().isPlaying)
			{
				Object.Destroy(Icons[iconToDestroy]);
				Icons[iconToDestroy] = null;
				Icons.Remove(iconToDestroy);
				iconToDestroy = string.Empty;
			}
		}
	}
}
