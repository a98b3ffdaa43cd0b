/*
 * Reward screen that reads result flags on focus, then either shows a reward icon or toggles the
 * win and lose views, depending on which fields are wired. A win in the second case adds one
 * Moves5 charge. Clicking goes to LevelMenu (followed by GizmoFreePlay when Replay is set), to
 * UnlockBoosts, or to TallyQuest.
 */
using UnityEngine;

public class FBA_Reward : ScreenComponent
{
	public GameObject Win;

	public GameObject Lose;

	public Transform IconPosition;

	private bool Won;

	private bool NewScore;

	private bool ToLS;

	private bool Replay;

	private GameObject Icon;

	private string[] ids;

	private string PFF;

	public override void OnFocus(System.Collections.IDictionary args)
	{
		// Accepts the result under either "Won" or "Win"; NS and PFF are required.
		if (args.Contains("Won"))
		{
			Won = (bool)args["Won"];
		}
		else
		{
			Won = (bool)args["Win"];
		}
		NewScore = (bool)args["NS"];
		PFF = (string)args["PFF"];
		ToLS = args.Contains("ToLS") && (bool)args["ToLS"];
		Replay = args.Contains("Replay") && (bool)args["Replay"];
		// Destroys the previous icon so repeated focus does not stack icons.
		if (Icon)
		{
			Object.Destroy(Icon);
		}
		if (IconPosition)
		{
			Icon = ButtonCatalog.Get(IconPosition, DailyChallengeMAnager.GetButtonNameForReward());
		}
		else if (Win)
		{
			Win.SetActive(Won);
			Lose.SetActive(!Won);
			if (Won)
			{
				Defines.Moves5++;
				Console.Log("Removed at Reward");
				AudioLibrary.CreateAudio("FBARewardWin");
			}
			else
			{
				AudioLibrary.CreateAudio("FBARewardLose");
			}
		}
		base.OnFocus(args);
	}

	public override void Clicked()
	{
		if (ToLS)
		{
			ScreenManager.AddScreen("LevelMenu", (System.Action<ScreenDefinition>)null);
			if (Replay)
			{
				string screenname = "GizmoFreePlay";
				System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
				hashtable.Add("Level", Spawner.LoadedLevel.ToString());
				ScreenManager.AddScreen(screenname, hashtable, null);
			}
		}
		else if ((bool)Spawner.EndGameStats["UnlockBoost"])
		{
			ScreenManager.AddScreen("UnlockBoosts", Spawner.EndGameStats, null);
		}
		else
		{
			ScreenManager.AddScreen("TallyQuest", Spawner.EndGameStats, null);
		}
	}
}
