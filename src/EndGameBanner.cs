/*
 * Shows the win or lose banner after a level, then opens the next screen. OnFocus reads the result
 * from args and poses the matching banner at the start of Enter. OnUpdate steps a state machine
 * only while this is the top screen: -1 starts Enter, 0 waits for it to finish, and 1 idles for
 * one second with the result sound. State 2 waits for Exit and removes the screen. The removal
 * callback ToTallyOrEnd chooses LevelMenu, UnlockBoosts, FBAreward or TallyQuest.
 */
using UnityEngine;
using Gridv2;

public class EndGameBanner : ScreenComponent
{
	public GameObject Win;

	public GameObject Lose;

	public int state = -1;

	public Animation anim;

	public string Enter;

	public string Exit;

	public float IdleTime;

	private int LoadedLevel;

	private bool Won;

	private bool NewScore;

	private bool FirstScore;

	string PFF;

	public override void OnFocus(System.Collections.IDictionary args)
	{
		// Win, Level and PFF are cast directly, so they must be present with those types; NS and
		// FS are optional.
		Won = (bool)args["Win"];
		LoadedLevel = (int)args["Level"];
		NewScore = false;
		PFF = (string)args["PFF"];
		if (args.Contains("NS"))
		{
			NewScore = (bool)args["NS"];
		}
		FirstScore = args.Contains("FS") && (bool)args["FS"];
		if (Won)
		{
			anim = Win.GetComponent<Animation>();
		}
		else
		{
			anim = Lose.GetComponent<Animation>();
		}
		Win.SetActive(Won);
		Lose.SetActive(!Won);
		// Play, Sample, then Stop poses the banner on Enter's first frame without running it until
		// state -1.
		anim.Play(Enter);
		anim.Sample();
		anim.Stop();
		state = -1;
	}

	bool bannerSound;

	public override void OnUpdate()
	{
		if (ScreenManager.TopScreen.name != "EndGameBanner")
		{
			return;
		}
		switch (state)
		{
			case -1:
				state++;
				anim.Play(Enter);
				AudioLibrary.CreateAudio("BannerEnter");
				bannerSound = true;
				break;
			case 0:
				if (!anim.IsPlaying(Enter))
				{
					IdleTime = 1f;
					state++;
				}
				break;
			case 1:
				// A click in this state skips the rest of the one-second idle.
				IdleTime -= Time.deltaTime;
				if (bannerSound)
				{
					bannerSound = false;
					if (!Won)
					{
						AudioLibrary.CreateAudio("FailBanner");
					}
					else
					{
						AudioLibrary.CreateAudio("WinBanner");
					}
				}
				if (IdleTime <= 0f)
				{
					AudioLibrary.CreateAudio("BannerExit");
					anim.Play(Exit);
					state++;
				}
				break;
			case 2:
				if (!anim.IsPlaying(Exit))
				{
					ScreenManager.RemoveScreen(gameObject, ToTallyOrEnd, true);
				}
				break;
		}
	}

	private void ToTallyOrEnd(ScreenDefinition def)
	{
		if (Won)
		{
			string turnsData = string.Empty;
			if (Spawner.GameConditions.LC is Condition.SpawnCount)
			{
				turnsData = "M-" + (Spawner.GameConditions.LC as Condition.SpawnCount).LeftOver;
			}
			else if (Spawner.GameConditions.LC is Condition.Timed)
			{
				turnsData = "S-" + (Spawner.GameConditions.LC as Condition.Timed).TimeRemaining;
			}
			int stars = 0;
			if (Spawner.StarsScores != null)
			{
				for (int i = 0; i < Spawner.StarsScores.Length; i++)
				{
					if (Spawner.Score >= Spawner.StarsScores[i])
					{
						stars++;
					}
				}
			}
			else
			{
				stars = -1;
			}
		}
		else
		{
			float progress;
			if (Spawner.GameConditions.WC is Condition.Score)
			{
				progress = 1f;
			}
			else
			{
				progress = Spawner.GameConditions.WC.GetProgress();
			}
			// On a loss, progress is scaled by score over the third star threshold, where the
			// level has one.
			if (Spawner.StarsScores != null && Spawner.StarsScores.Length > 2)
			{
				// Example: progress 1, score 1500 and a third-star threshold of 3000 give 0.5,
				// stored as 50.
				progress *= Mathf.Clamp((float)Spawner.Score / Spawner.StarsScores[2], 0f, 1f);
			}
			progress = (int)(progress * 100f);
		}
		// Levels numbered 1000 or above go straight back to LevelMenu.
		if (LoadedLevel >= 1000)
		{
			ScreenManager.AddScreen("LevelMenu", (System.Action<ScreenDefinition>)null);
			return;
		}
		Console.Log(PFF);
		Console.Log(Won + ":" + VisualStuff.PowerUpUnlock.ContainsKey(LoadedLevel) + ":" + FirstScore);
		// Checked in order: a first-time win on a level in PowerUpUnlock opens UnlockBoosts, a
		// non-empty PFF opens FBAreward, and anything else opens TallyQuest.
		if (Won && VisualStuff.PowerUpUnlock.ContainsKey(LoadedLevel) && FirstScore)
		{
			ScreenManager.AddScreen("UnlockBoosts", Spawner.EndGameStats, null);
		}
		else if (PFF != string.Empty)
		{
			ScreenManager.AddScreen("FBAreward", Spawner.EndGameStats, null);
		}
		else
		{
			ScreenManager.AddScreen("TallyQuest", Spawner.EndGameStats, null);
		}
	}

	public override void Clicked()
	{
		if (state == 1)
		{
			AudioLibrary.CreateAudio("BannerExit");
			anim.Play(Exit);
			state++;
		}
	}
}
