/*
 * Refreshes a pause or result panel on every focus. It sets check or X markers for the win
 * condition and the minimum score, fills the labels with the score requirement and, for Pause, the
 * win condition's visual status, and respawns the challenge button at ButtonPosition. Awake wires
 * YesButton to take one energy outside free mode when ConsumeEnergy is set, then open LevelMenu.
 */
using System.Collections;
using UnityEngine;

public class ObjectiveDisplay : ScreenComponent {
	public DisplayType _DisplayType;
	public bool OnlyWinObjective;
	public bool ShowText = true;
	public Transform ButtonPosition;

	public UILabel ObjectiveLabel;
	public UILabel ScoreLabel;

	public GameObject ObjectiveCheck, ObjectiveX;
	public GameObject ScoreCheck, ScoreX;
	public GameObject ScoreStar;

	public GameObject YesButton;

	GameObject SpawnedButton;

	void Awake()
	{
		if(YesButton)NotifyEvents.Create( YesButton , "LongButton" ).OnClickEvent = ()=>{
			if(!Spawner.IsFreeMode && Defines.ConsumeEnergy)Defines.Energy--;
			ScreenManager.AddScreen("LevelMenu");	
		};
		
	}
	
	public override void OnFocus (IDictionary args)
	{
		// Destroys the button from the previous focus so that repeated focuses don't leave several
		// buttons behind.
		if(SpawnedButton)Destroy(SpawnedButton);

		if(ScoreStar)ScoreStar.SetActive(!OnlyWinObjective);
		if(ScoreLabel)ScoreLabel.enabled = !OnlyWinObjective && ShowText;
		if(ObjectiveLabel)ObjectiveLabel.enabled = ShowText;

		// With LoadedLevel -1, every marker is hidden and both strings stay empty; the
		// short-circuit && keeps the win condition from being read.
		bool NotActive = Spawner.LoadedLevel == -1;

		ObjectiveCheck.SetActive(!NotActive && Spawner.GameConditions.WC.RunCondition());

		ObjectiveX.SetActive(!NotActive && !Spawner.GameConditions.WC.RunCondition());
		ScoreCheck.SetActive(!NotActive && Spawner.MinimumScoreSet());
		ScoreX.SetActive(!NotActive && !Spawner.MinimumScoreSet());

		// StarsScores[0] fills {0} in the localized minimum-score format.
		string ScoreString = NotActive?string.Empty:string.Format(LocalizationImporter.Get(NameLookup.Challenges.Generic.MinimumScoreDisplay_Pause) , Spawner.StarsScores[0] );
		
		string VisualCond = string.Empty;

		switch (_DisplayType)
		{
		case DisplayType.LastChance :
			break;
		case DisplayType.Pause :
			if(!NotActive)VisualCond = Spawner.GameConditions.WC.GetVisualStatus( ConditionStatus.Pause );
			break;
		}

		Console.Log(LevelParser.Loaded_WC_Type("Last"));
		
		SpawnedButton = LevelParser.ButtonForChallenge(ButtonPosition, "Last");
		if(ShowText)
		{
			ObjectiveLabel.text = VisualCond;
			if(!OnlyWinObjective)
			ScoreLabel.text =  ScoreString;
		}	
		
	}

	public enum DisplayType
	{
		Tally,
		LastChance,
		Pause
	}
}
