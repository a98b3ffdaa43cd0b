/*
 * Runs the level-select map: static state tracks the current and previous level, which chapter
 * each level belongs to and where the camera sits for each chapter page. Init must run first,
 * because it sets the shared instance, builds levelToChapter and hooks score and cloud-sync
 * events. Other methods raise flags such as changeChapter, transitionChapters or asyncMove. Update
 * then drives camera pans each frame from those flags and waits for the component's Animation to
 * stop. When a pan ends, the flags decide what follows: an unlock animation, a gate screen or the
 * level's Gizmos screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Gridv2;
using UnityEngine;

public class LevelSelect : MonoBehaviour
{
	public static int Max
	{
		get
		{
			return LevelSelect.MaxLevel;
		}
	}

	public static LevelSelect Instance
	{
		get
		{
			return LevelSelect._instance;
		}
	}

	public void Init()
	{
		base.transform.root.gameObject.SetActive(true);
		// Page key 1 sits at x 13; page c + 1 shows chapter c, so the camera starts on chapter 0's
		// neighbour page as defined in chapterToPosition.
		this.LSCamera.transform.localPosition = LevelSelect.chapterToPosition[1];
		this.Backgrounds = this.BackgroundsHolder.GetComponentsInChildren<Transform>();
		this.SetupBackgrounds();
		// The instance must be set before SetCurrentLevel, which reads _instance.FirstLoad.
		LevelSelect._instance = this;
		if (Defines.CurrentChapter <= 6 && Defines.CurrentChapter >= 1)
		{
			Console.Log(Defines.CurrentChapter, null);
		}
		else
		{
			Console.LogError("Defines.CurrentChapter is out of number range. :" + Defines.CurrentChapter, null);
		}
		// levelToChapter is filled with Dictionary.Add, which throws on a key already present, so
		// this runs once per process.
		LevelSelect.SetChapterForLevels();
		// Makes the next SetCurrentLevel take its first-load branch and clear the flag.
		this.FirstLoad = true;
		LevelSelect.SetCurrentLevel(this.FindCurrentLevel(Defines.CurrentLevel));
		Defines.ScoreDataChanged += new Action<int>(this.UpdateLevelStars);
		CloudAndPrefs.OnSync += new Action(this.SyncWithCloud);
		// Sets asyncMove so the first Update with no animation playing refreshes levels and lock
		// screens again.
		this.SyncWithCloud();
		this.CheckForLevelUnlock();
		LevelSelect.UpdateLevels();
		this.UpdateLevelStars(LevelSelect.CurrentLevel);
		LevelSelect.UpdateChapters();
		base.transform.root.gameObject.SetActive(false);
	}

	private void SyncWithCloud()
	{
		this.asyncMove = true;
	}

	private void Update()
	{
		// The A key opens the daily return screen, in debug builds only.
		if (Defines.DebugBuild && Input.GetKey(KeyCode.A))
		{
			ScreenManager.AddScreen("DailyReturn", null);
		}
		// The refresh waits for any running Animation to finish so it does not rebuild buttons
		// mid-animation.
		if (this.asyncMove && !base.GetComponent<Animation>().isPlaying)
		{
			LevelSelect.SetCurrentLevel(this.FindCurrentLevel(Defines.CurrentLevel));
			Debug.Log(Defines.CurrentLevel);
			this.CheckForLevelUnlock();
			LevelSelect.UpdateLevelScale();
			LevelSelect.UpdateLevels();
			this.HideLockScreen();
			this.asyncMove = false;
		}
		if (LevelSelect.gated && this.progressLevel)
		{
			this.progressLevel = false;
			this.ProgressLevel();
		}
		if (LevelSelect.changeChapter)
		{
			// Vector3.Lerp clamps MoveRatio to 0..1. The pan runs from the cached start x to the
			// page of CurrentVisibleChapter, and y and z stay at 0 and -10.
			this.LSCamera.transform.localPosition = Vector3.Lerp(new Vector3(this.CachedPosX, 0f, -10f), new Vector3(LevelSelect.chapterToPosition[LevelSelect.CurrentVisibleChapter].x, 0f, -10f), this.MoveRatio);
			// The swipe handler's saved x is kept equal to the camera x so a later swipe starts
			// where this pan is.
			LevelSelectSwipe.savePos.x = this.LSCamera.transform.localPosition.x;
			if (!base.GetComponent<Animation>().isPlaying)
			{
				this.FinishedMoving();
				LevelSelectSwipe.savePos.x = this.LSCamera.transform.localPosition.x;
				// transitionFinished starts true and is cleared only by UnlockChapter, so
				// UnlockLevelAfterGate runs once per chapter unlock.
				if (!this.transitionFinished)
				{
					this.transitionFinished = true;
					this.UnlockLevelAfterGate();
				}
			}
		}
		if (LevelSelect.isMoving && !base.GetComponent<Animation>().isPlaying)
		{
			this.FinishedMoving();
		}
		if (LevelSelect.transitionChapters)
		{
			if (this.transitionTime < this.TimeToTransition)
			{
				this.transitionTime += Time.deltaTime;
			}
			// Target page is the current level's chapter + 1. Time advances only up to
			// TimeToTransition, so the ratio ends at exactly 1.
			this.LSCamera.transform.localPosition = Vector3.Lerp(new Vector3(this.CachedPosX, 0f, -10f), new Vector3(LevelSelect.chapterToPosition[LevelSelect.levelToChapter[LevelSelect.CurrentLevel] + 1].x, 0f, -10f), this.transitionTime / this.TimeToTransition);
			LevelSelectSwipe.savePos.x = this.LSCamera.transform.localPosition.x;
			if (this.transitionTime >= this.TimeToTransition)
			{
				// Flags are checked in this order, and only the first set one acts;
				// ChapterTransition checks the same order when no pan is needed.
				if (this.FBAFail)
				{
					this.FBAFail = false;
					this.GizmoScreenWithFBA();
				}
				else if (this.wrongChapter)
				{
					this.wrongChapter = false;
					this.UnlockNextLevel();
				}
				else if (LevelSelect.playButton)
				{
					LevelSelect.playButton = false;
					// A gate follows the level CurrentLevel - 1. If the current button lies in
					// another chapter than LevelSelect.CurrentChapter, the gate screen opens
					// instead of the level.
					if (LevelSelect.levelToGate.Contains(LevelSelect.CurrentLevel - 1) && LevelSelect.levelToButton[LevelSelect.CurrentLevelName].Chapter != LevelSelect.CurrentChapter)
					{
						this.GateScreen();
					}
					else
					{
						this.GizmoScreen();
					}
				}
				else
				{
					this.UnlockNextLevel();
				}
				LevelSelect.transitionChapters = false;
			}
		}
		if (this.transitionLastChapter)
		{
			if (this.transitionTime < this.TimeToTransition)
			{
				this.transitionTime += Time.deltaTime;
			}
			// Starts from TempPosX, not CachedPosX, so this pan and a chapter pan keep separate
			// start points.
			this.LSCamera.transform.localPosition = Vector3.Lerp(new Vector3(this.TempPosX, 0f, -10f), new Vector3(LevelSelect.chapterToPosition[this.LastChapter].x, 0f, -10f), this.transitionTime / this.TimeToTransition);
			LevelSelectSwipe.savePos.x = this.LSCamera.transform.localPosition.x;
			if (this.transitionTime >= this.TimeToTransition)
			{
				this.transitionLastChapter = false;
			}
		}
	}

	private void FinishedMoving()
	{
		LevelSelect.changeChapter = false;
		LevelSelect.isMoving = false;
	}

	/// <summary>
	/// Walks down from c while the level has no high score, then returns the level after the
	/// highest scored one, capped at MaxLevel. Example: c = 5, levels 5 and 4 unscored, 3 scored:
	/// 5→4→3, then 3 + 1 = 4. With nothing scored it reaches 0 and returns 1. Recursion depth grows
	/// with c.
	/// </summary>
	public int FindCurrentLevel(int c)
	{
		// LastFoundCurrentLevel is also read by ProgressLevel as its guard.
		this.LastFoundCurrentLevel = c;
		int highScore = Defines.GetHighScore(this.LastFoundCurrentLevel);
		if (highScore == 0 && this.LastFoundCurrentLevel >= 1)
		{
			this.LastFoundCurrentLevel--;
			return this.FindCurrentLevel(this.LastFoundCurrentLevel);
		}
		if (this.LastFoundCurrentLevel < LevelSelect.MaxLevel)
		{
			this.LastFoundCurrentLevel++;
		}
		return this.LastFoundCurrentLevel;
	}

	public static void SetCurrentLevel(int level)
	{
		Debug.Log(level + " ; " + LevelSelect.MaxLevel);
		// Levels below MaxLevel are stored as given; MaxLevel or above stores level - 1, because
		// levelToChapter only has keys 0 to MaxLevel - 1. Example: 97 gives CurrentLevel 96,
		// PreviousLevel 95.
		if (level < LevelSelect.MaxLevel)
		{
			LevelSelect.PreviousLevel = level - 1;
			LevelSelect.PreviousLevelName = LevelSelect.PreviousLevel.ToString();
			LevelSelect.CurrentLevel = level;
			// On first load, CurrentLevelName is set only when level is chpTwoStart (17);
			// otherwise it keeps its earlier value.
			if (LevelSelect._instance.FirstLoad)
			{
				LevelSelect._instance.FirstLoad = false;
				if (level == LevelSelect.chpTwoStart)
				{
					LevelSelect.CurrentLevelName = level.ToString();
					Defines.CurrentChapter = LevelSelect.levelToButton[LevelSelect.CurrentLevelName].Chapter;
				}
			}
			else if (LevelSelect.levelToGate.Contains(LevelSelect.PreviousLevel) && Defines.CurrentChapter < LevelSelect.levelToChapter[level])
			{
				LevelSelect.CurrentLevelName = LevelSelect.PreviousLevel.ToString();
			}
			else
			{
				LevelSelect.CurrentLevelName = level.ToString();
			}
			LevelSelect.CurrentChapter = LevelSelect.levelToChapter[level];
		}
		else
		{
			LevelSelect.PreviousLevel = level - 2;
			LevelSelect.PreviousLevelName = LevelSelect.PreviousLevel.ToString();
			LevelSelect.CurrentLevel = level - 1;
			if (LevelSelect.levelToGate.Contains(LevelSelect.PreviousLevel) && Defines.CurrentChapter < LevelSelect.levelToChapter[level - 1])
			{
				LevelSelect.CurrentLevelName = LevelSelect.PreviousLevel.ToString();
			}
			else
			{
				LevelSelect.CurrentLevelName = (level - 1).ToString();
			}
			LevelSelect.CurrentChapter = LevelSelect.levelToChapter[level - 1];
		}
	}

	public void UnlockNextChapter()
	{
		Defines.CurrentChapter = LevelSelect.levelToButton[LevelSelect.CurrentLevel.ToString()].Chapter;
		this.UnlockLevelAfterGate();
	}

	public void UnlockChapter()
	{
		// Clearing transitionFinished lets the end of the next changeChapter pan in Update call
		// UnlockLevelAfterGate.
		Defines.CurrentChapter = LevelSelect.levelToButton[LevelSelect.CurrentLevel.ToString()].Chapter;
		this.transitionFinished = false;
	}

	public void ProgressLevel()
	{
		// Runs only when CurrentLevel still matches the last FindCurrentLevel result. After
		// FindCurrentLevel returns MaxLevel, SetCurrentLevel stores MaxLevel - 1, so this check
		// returns early.
		if (LevelSelect.CurrentLevel != this.LastFoundCurrentLevel)
		{
			return;
		}
		int currentLevel = LevelSelect.CurrentLevel;
		LevelSelect.SetCurrentLevel(this.FindCurrentLevel(Defines.CurrentLevel));
		// A step of exactly one level, or a passed gate, goes through ChapterCheck and its
		// animated unlock. Example: 10 → 11. A larger jump only refreshes buttons through
		// SetupLevels, unless the old level was the last playable one.
		if (Mathf.Abs(LevelSelect.CurrentLevel - currentLevel) == 1 || LevelSelect.gated)
		{
			if (LevelSelect.gated)
			{
				LevelSelect.gated = false;
			}
			this.ChapterCheck();
		}
		else if (currentLevel == LevelSelect.MaxLevel - 1)
		{
			this.ChapterCheck();
		}
		else
		{
			this.SetupLevels();
		}
	}

	public void ChapterCheck()
	{
		// A score on the last playable level (96) sends the camera to the final page. Otherwise
		// the camera moves to the current level's chapter page and then unlocks, or unlocks at
		// once if already there. Vector3 != uses Unity's approximate comparison.
		if (Defines.GetHighScore(LevelSelect.MaxLevel - 1) > 0)
		{
			if (this.LSCamera.transform.localPosition != LevelSelect.chapterToPosition[this.LastChapter])
			{
				this.LastChapterTransition();
			}
		}
		else if (this.LSCamera.transform.localPosition != LevelSelect.chapterToPosition[LevelSelect.levelToButton[LevelSelect.CurrentLevelName].Chapter + 1])
		{
			this.wrongChapter = true;
			this.ChapterTransition(false);
		}
		else
		{
			this.UnlockNextLevel();
		}
	}

	public void MoveToNextChapter()
	{
		this.CachedPosX = this.LSCamera.transform.localPosition.x;
		LevelSelect.changeChapter = true;
	}

	public void UnlockNextLevel()
	{
		// The free-play level (6) and the friend-assist level (11) have their own unlock
		// animation.
		if (LevelSelect.CurrentLevel == LevelSelect.FreePlayLevel || LevelSelect.CurrentLevel == LevelSelect.FBALevel)
		{
			base.GetComponent<Animation>().Play("UnlockFP");
		}
		else if (LevelSelect.levelToButton[LevelSelect.CurrentLevelName].Chapter != LevelSelect.CurrentChapter)
		{
			// A level in another chapter than LevelSelect.CurrentChapter advances the visible
			// chapter and plays a chapter transition. Chapter 1 buttons use the variant without a
			// gate.
			LevelSelectSwipe.FindVisibleChapter();
			LevelSelect.CurrentVisibleChapter++;
			this.HideLockScreenWithAnim();
			if (LevelSelect.levelToButton[LevelSelect.CurrentLevelName].Chapter == 1)
			{
				base.GetComponent<Animation>().Play("UnlockChapterTransitionNoGate");
			}
			else
			{
				base.GetComponent<Animation>().Play("UnlockChapterTransition");
			}
		}
		else if (LevelSelect.levelToButton[LevelSelect.CurrentLevelName].Chapter == LevelSelect.CurrentChapter)
		{
			// isMoving is cleared by Update once the started animation stops.
			LevelSelect.isMoving = true;
			if (LevelSelect.mainMenuCancelled)
			{
				base.GetComponent<Animation>().Play("UnlockNextLevelNoGate");
				LevelSelect.mainMenuCancelled = false;
			}
			else if (LevelSelect.switchChapters)
			{
				LevelSelect.switchChapters = false;
				this.ChapterTransition(false);
			}
			else
			{
				LevelSelect.levelToButton[LevelSelect.CurrentLevelName].TurnOnLocked();
				base.GetComponent<Animation>().Play("UnlockNextLevel");
			}
		}
	}

	/// <summary>
	/// The playButton parameter shadows the static field of the same name. When no pan is needed,
	/// it leads straight to GizmoScreen, without the gate check that Update makes after a pan.
	/// </summary>
	public void ChapterTransition(bool playButton = false)
	{
		int chapter = LevelSelect.levelToChapter[LevelSelect.CurrentLevel];
		this.CachedPosX = this.LSCamera.transform.localPosition.x;
		// Pan time is 0.2 per chapter crossed. Example: page chapter 2 to chapter 5 is 3 chapters,
		// so 0.6.
		int chaptersToCross = Mathf.Abs(chapter - LevelSelect.CurrentPageChapter);
		if (chaptersToCross > 0)
		{
			this.TimeToTransition = 0.2f * chaptersToCross;
			this.transitionTime = 0f;
			LevelSelect.transitionChapters = true;
		}
		else if (this.FBAFail)
		{
			this.FBAFail = false;
			this.GizmoScreenWithFBA();
		}
		else if (this.wrongChapter)
		{
			this.wrongChapter = false;
			this.UnlockNextLevel();
		}
		else if (playButton)
		{
			this.GizmoScreen();
		}
		else
		{
			this.UnlockNextLevel();
		}
	}

	public void LastChapterTransition()
	{
		int lastChapter = this.LastChapter;
		this.TempPosX = this.LSCamera.transform.localPosition.x;
		// LastChapter is a page key, and page c + 1 holds chapter c.
		int chaptersToCross = Mathf.Abs(lastChapter - 1 - LevelSelect.CurrentPageChapter);
		if (chaptersToCross > 0)
		{
			this.TimeToTransition = 0.2f * chaptersToCross;
			this.transitionTime = 0f;
			this.transitionLastChapter = true;
		}
	}

	public void HideLockScreen()
	{
		// Lock screens not gated are hidden. Gated ones are shown and put back to full scale.
		foreach (int key in LevelSelect.chapterToLockScreen.Keys)
		{
			if (!LevelSelect.chapterToLockScreen[key].Gated)
			{
				LevelSelect.chapterToLockScreen[key].gameObject.SetActive(false);
			}
			else
			{
				LevelSelect.chapterToLockScreen[key].gameObject.SetActive(true);
				if (LevelSelect.chapterToLockScreen[key].gameObject.transform.localScale != Vector3.one)
				{
					LevelSelect.chapterToLockScreen[key].gameObject.transform.localScale = Vector3.one;
				}
			}
		}
	}

	public void HideLockScreenWithAnim()
	{
		foreach (int key in LevelSelect.chapterToLockScreen.Keys)
		{
			// Only the lock screen keyed by Defines.CurrentChapter animates; with no such key
			// nothing happens.
			if (key == Defines.CurrentChapter)
			{
				LevelSelect.chapterToLockScreen[key].HideScreenWithAnim(key);
			}
		}
	}

	public void UnlockLevelAfterGate()
	{
		// Clears the friend-gate prefs and flags them for saving before the level moves on.
		CloudAndPrefs.Set(PrefName.AllowFriendGates, false, false);
		CloudAndPrefs.Set(PrefName.FriendGateMids, new List<string>(), false);
		CloudAndPrefs.MarkForSave = true;
		this.HideLockScreenWithAnim();
		// gated makes ProgressLevel take the ChapterCheck path even when the level jump is not
		// exactly one.
		LevelSelect.gated = true;
		this.ProgressLevel();
		string key = Defines.CurrentLevel.ToString();
		if (LevelSelect.levelToButton.ContainsKey(key))
		{
			LevelSelect.levelToButton[key].UpdateFacebookAvatar();
		}
	}

	public void SetupLevels()
	{
		Console.Log("Setup levels", null);
		this.CheckForLevelUnlock();
		LevelSelect.UpdateLevelScale();
		LevelSelect.UpdateLevels();
		// switchChapters comes from the friend-assist path. FBAFail makes the chapter pan, or an
		// immediate dispatch, open the Gizmos screen with openFBA set. switchChapters itself is
		// not cleared here.
		if (LevelSelect.switchChapters)
		{
			this.FBAFail = true;
			this.ChapterTransition(false);
		}
	}

	public void ShowNewLevel()
	{
		LevelSelect.levelToButton[LevelSelect.PreviousLevelName].ChangeButtonState();
		LevelSelect.levelToButton[LevelSelect.PreviousLevelName].UpdateStars();
		LevelSelect.levelToButton[LevelSelect.CurrentLevelName].ChangeButtonState();
		LevelSelect.levelToButton[LevelSelect.CurrentLevelName].UpdateStars();
		LevelSelect.levelToButton[LevelSelect.CurrentLevelName].LevelSelectUnlocked = true;
	}

	public static void UpdateLevels()
	{
		foreach (string key in LevelSelect.levelToButton.Keys)
		{
			LevelSelect.levelToButton[key].ChangeButtonState();
			LevelSelect.levelToButton[key].UpdateFacebookAvatar();
			LevelSelect.levelToButton[key].UpdateStars();
		}
	}

	public static void UpdateLevelScale()
	{
		foreach (string key in LevelSelect.levelToButton.Keys)
		{
			if (LevelSelect.levelToButton[key].IsUnlocked)
			{
				LevelSelect.levelToButton[key].Unlocked.transform.parent.transform.localScale = Vector3.one;
			}
			else
			{
				// Locked buttons shrink to 0.001 in x and y, with z kept at 1.
				LevelSelect.levelToButton[key].Unlocked.transform.parent.transform.localScale = new Vector3(0.001f, 0.001f, 1f);
			}
		}
	}

	/// <summary>
	/// Handler for Defines.ScoreDataChanged; levels outside 1..MaxLevel or without a button are
	/// ignored.
	/// </summary>
	private void UpdateLevelStars(int level)
	{
		if (level < 1 || level > LevelSelect.MaxLevel)
		{
			return;
		}
		string key = level.ToString();
		if (LevelSelect.levelToButton.ContainsKey(key))
		{
			LevelSelect.levelToButton[key].UpdateStars();
		}
	}

	public static void UnlockLevelFromFriendAssist(int level)
	{
		ScreenManager.RemoveScreen(ScreenManager.GetScreen("Inbox"), null, true);
		Console.Log(level + " ; " + LevelSelect.CurrentLevel, null);
		// For the current level, switchChapters leads either to a chapter pan through
		// UnlockNextLevel or to FBAFail through SetupLevels. Other levels only get their stars
		// refreshed.
		if (level == LevelSelect.CurrentLevel)
		{
			Console.Log(level + " ; " + LevelSelect.CurrentLevel, null);
			Console.Log("3 - UnlockLevelFromFBA", null);
			LevelSelect.switchChapters = true;
			LevelSelect.Instance.ProgressLevel();
		}
		else
		{
			LevelSelect.Instance.UpdateLevelStars(level);
		}
	}

	public static void UpdateChapters()
	{
		foreach (string key in LevelSelect.levelToButton.Keys)
		{
			// Compares with LevelSelect.CurrentChapter, the chapter of the current level, not
			// Defines.CurrentChapter.
			if (LevelSelect.levelToButton[key].Chapter <= LevelSelect.CurrentChapter)
			{
				LevelSelect.levelToButton[key].ChangeButtonState();
				LevelSelect.levelToButton[key].UpdateFacebookAvatar();
				LevelSelect.levelToButton[key].UpdateStars();
			}
		}
	}

	private void UpdateLevelsForTransition()
	{
		int currentLevel = LevelSelect.CurrentLevel;
		string key = (currentLevel - 1).ToString();
		LevelSelect.levelToButton[key].ChangeButtonState();
		LevelSelect.levelToButton[key].UpdateStars();
		LevelSelect.levelToButton[LevelSelect.CurrentLevelName].ChangeButtonState();
		LevelSelect.levelToButton[LevelSelect.CurrentLevelName].UpdateStars();
	}

	public void CheckForLevelUnlock()
	{
		// Levels up to CurrentLevel are unlocked only if their chapter is at most
		// Defines.CurrentChapter; others in that range keep their flag. Example: CurrentLevel 17,
		// chapter 1 open: levels 1–16 unlock, 17 is untouched, 18–96 lock. Every key in both loops
		// must exist in levelToButton.
		for (int i = 1; i <= LevelSelect.CurrentLevel; i++)
		{
			string key = i.ToString();
			if (LevelSelect.levelToButton[key].Chapter <= Defines.CurrentChapter)
			{
				LevelSelect.levelToButton[key].LevelSelectUnlocked = true;
			}
		}
		for (int j = LevelSelect.CurrentLevel + 1; j < LevelSelect.MaxLevel; j++)
		{
			string key = j.ToString();
			LevelSelect.levelToButton[key].LevelSelectUnlocked = false;
		}
	}

	public void LevelLockAnimation()
	{
		LevelSelect.levelToButton[LevelSelect.CurrentLevelName].lockAnim.Play("LockedExit");
	}

	public void LevelUnlockAnimation()
	{
		AudioLibrary.CreateAudio("LevelTransition");
		LevelSelect.levelToButton[LevelSelect.CurrentLevelName].unlockAnim.Play("LvlUnlock");
	}

	public void LevelUnlockParticle(int i)
	{
		// 1 plays the unlock particle and 2 the ready particle; any other value does nothing.
		if (i == 1)
		{
			Vector3 position = LevelSelect.levelToButton[LevelSelect.CurrentLevelName].transform.position;
			TimedObject.Create(3f, MuckBuddieParticles.GetParticle("LevelUnlock", Color.white, position, -1));
			return;
		}
		if (i == 2)
		{
			Vector3 position = LevelSelect.levelToButton[LevelSelect.CurrentLevelName].transform.position;
			TimedObject.Create(3f, MuckBuddieParticles.GetParticle("LevelReady", Color.white, position, -1));
		}
	}

	public void GizmoScreen()
	{
		Console.Log("GizmoScreen ; " + LevelSelect.CurrentLevelName, null);
		if (LevelParser.LoadLevelInfo(LevelSelect.CurrentLevelName, false) == string.Empty)
		{
			string screenName = "Gizmos";
			Hashtable hashtable = new Hashtable();
			hashtable.Add("Level", LevelSelect.CurrentLevelName);
			hashtable.Add("Boosts", new int[0]);
			ScreenManager.AddScreen(screenName, hashtable, null);
		}
		// Level 15 sets rateMe whether or not the Gizmos screen opened.
		if (LevelSelect.CurrentLevel == 15)
		{
			LevelMenu.rateMe = true;
		}
	}

	public void GizmoScreenWithFBA()
	{
		// openFBA is set before the screen opens so it is in place when the screen is added.
		LevelSelect.openFBA = true;
		Console.Log("GizmoScreen ; " + LevelSelect.CurrentLevelName, null);
		if (LevelParser.LoadLevelInfo(LevelSelect.CurrentLevelName, false) == string.Empty)
		{
			string screenName = "Gizmos";
			Hashtable hashtable = new Hashtable();
			hashtable.Add("Level", LevelSelect.CurrentLevelName);
			hashtable.Add("Boosts", new int[0]);
			ScreenManager.AddScreen(screenName, hashtable, null);
		}
	}

	public void GateScreen()
	{
		Console.Log("Gate Screen Should Set Active", null);
		if (LevelSelect.CurrentLevel == LevelSelect.FreePlayLevel)
		{
			AudioLibrary.CreateAudio("FPUnlocked");
			ScreenManager.AddScreen("GateFreePlay", null);
			return;
		}
		ScreenManager.AddScreen("Gate", null);
	}

	public static void ResetProgress()
	{
		CloudAndPrefs.ResetData();
		LevelSelect.SetCurrentLevel(LevelSelect._instance.FindCurrentLevel(Defines.CurrentLevel));
		LevelSelect._instance.CheckForLevelUnlock();
		LevelSelect.UpdateLevels();
		LevelSelect.UpdateLevelScale();
		LevelSelect._instance.HideLockScreen();
	}

	public static void SetProgressToGate(int paywall = -1)
	{
		// Paywall p scores levels 1 to 16p and opens chapter p, so the next level, 16p + 1, is the
		// first level of chapter p + 1 in ChapterArr. The default acts as p = 2: levels 1–32,
		// chapter 2.
		if (paywall != -1)
		{
			int lastLevel = paywall * 16;
			for (int i = 1; i <= lastLevel; i++)
			{
				Defines.SetLevelScore(i, 200000);
			}
			Defines.CurrentChapter = paywall;
		}
		else
		{
			for (int j = 1; j <= 32; j++)
			{
				Defines.SetLevelScore(j, 200000);
			}
			Defines.CurrentChapter = 2;
		}
		LevelSelect.SetCurrentLevel(LevelSelect._instance.FindCurrentLevel(Defines.CurrentLevel));
		LevelSelect._instance.CheckForLevelUnlock();
		LevelSelect.UpdateLevels();
		LevelSelect.UpdateLevelScale();
		LevelSelect._instance.HideLockScreen();
	}

	private static void SetChapterForLevels()
	{
		for (int i = 0; i < LevelSelect.MaxLevel; i++)
		{
			// ChapterArr must stay sorted for BinarySearch. A miss gives ~insertion index, and +1
			// turns it into the chapter. A hit gives index + 2, since a listed level opens the
			// next chapter. Examples: 5 → 1, 17 → 2, 20 → 2, 96 → 6.
			int chapter = LevelSelect.ChapterArr.BinarySearch(i);
			if (chapter < 0)
			{
				chapter = ~chapter + 1;
			}
			else
			{
				chapter += 2;
			}
			LevelSelect.levelToChapter.Add(i, chapter);
		}
	}

	public void SetChapterAlpha()
	{
		foreach (int key in LevelSelect.chapterToPanel.Keys)
		{
			// Opened chapters get full alpha and the rest 0.3; the value is mirrored into
			// chapterToAlpha, added or overwritten.
			if (key <= Defines.CurrentChapter)
			{
				LevelSelect.chapterToPanel[key].alpha = 1f;
			}
			else
			{
				LevelSelect.chapterToPanel[key].alpha = 0.3f;
			}
			if (LevelSelect.chapterToAlpha.ContainsKey(key))
			{
				LevelSelect.chapterToAlpha[key] = LevelSelect.chapterToPanel[key].alpha;
			}
			else
			{
				LevelSelect.chapterToAlpha.Add(key, LevelSelect.chapterToPanel[key].alpha);
			}
		}
	}

	public bool IsUnlocked(int level)
	{
		if (level < 1 || level > LevelSelect.MaxLevel)
		{
			return false;
		}
		string key = level.ToString();
		return LevelSelect.levelToButton.ContainsKey(key) && LevelSelect.levelToButton[key].IsUnlocked;
	}

	public void SetupBackgrounds()
	{
		// Backgrounds also holds BackgroundsHolder's own transform. string.Replace removes every
		// "BG" in the name, not only the prefix. BGs is static, so a second call adds the children
		// again.
		for (int i = 0; i < this.Backgrounds.Length; i++)
		{
			if (Grid.FastStartsWith(this.Backgrounds[i].name, "BG"))
			{
				this.Backgrounds[i].name = this.Backgrounds[i].name.Replace("BG", string.Empty);
				LevelSelect.BGs.Add(this.Backgrounds[i]);
			}
		}
	}

	/// <summary>
	/// levelToChapter covers 0 to MaxLevel - 1, and SetCurrentLevel never stores a CurrentLevel at
	/// or above MaxLevel.
	/// </summary>
	public static int MaxLevel = 97;

	private static LevelSelect _instance;

	public List<GameObject> LevelSelectButtons = new List<GameObject>();

	/// <summary>
	/// Each value is the first level of the next chapter, 16 levels apart; it must stay ascending.
	/// </summary>
	private static List<int> ChapterArr = new List<int>
	{
		17,
		33,
		49,
		65,
		81,
		97
	};

	public static List<int> levelToGate = new List<int>();

	public static List<Transform> BGs = new List<Transform>();

	public static Dictionary<int, int> levelToChapter = new Dictionary<int, int>();

	/// <summary>
	/// Keyed by the level number as a string, so lookups use int.ToString or CurrentLevelName.
	/// </summary>
	public static Dictionary<string, LevelSelectButton> levelToButton = new Dictionary<string, LevelSelectButton>();

	public static Dictionary<int, ChapterLockScreen> chapterToLockScreen = new Dictionary<int, ChapterLockScreen>();

	public static Dictionary<int, UIPanel> chapterToPanel = new Dictionary<int, UIPanel>();

	public static Dictionary<int, float> chapterToAlpha = new Dictionary<int, float>();

	public static Dictionary<int, Animation> chapterToAnimation = new Dictionary<int, Animation>();

	public static Dictionary<int, Chapters> PageNumbers = new Dictionary<int, Chapters>();

	/// <summary>
	/// Page keys 0–8 at x = 13 × key; chapter c is shown on page c + 1.
	/// </summary>
	public static Dictionary<int, Vector3> chapterToPosition = new Dictionary<int, Vector3>
	{
		{
			0,
			new Vector3(0f, 0f, -10f)
		},
		{
			1,
			new Vector3(13f, 0f, -10f)
		},
		{
			2,
			new Vector3(26f, 0f, -10f)
		},
		{
			3,
			new Vector3(39f, 0f, -10f)
		},
		{
			4,
			new Vector3(52f, 0f, -10f)
		},
		{
			5,
			new Vector3(65f, 0f, -10f)
		},
		{
			6,
			new Vector3(78f, 0f, -10f)
		},
		{
			7,
			new Vector3(91f, 0f, -10f)
		},
		{
			8,
			new Vector3(104f, 0f, -10f)
		}
	};

	/// <summary>
	/// Chapter to its first level, the same values as ChapterArr without its last entry.
	/// </summary>
	public static Dictionary<int, int> chapterToGateLevel = new Dictionary<int, int>
	{
		{
			2,
			17
		},
		{
			3,
			33
		},
		{
			4,
			49
		},
		{
			5,
			65
		},
		{
			6,
			81
		}
	};

	/// <summary>
	/// Each key is a 13-unit camera x range paired with background numbers. List keys compare by
	/// reference, so entries can be found only by enumerating, not by indexing with a new list.
	/// </summary>
	public static Dictionary<List<float>, List<int>> positionToBackground = new Dictionary<List<float>, List<int>>
	{
		{
			new List<float>
			{
				-13f,
				13f
			},
			new List<int>
			{
				1,
				2
			}
		},
		{
			new List<float>
			{
				13f,
				26f
			},
			new List<int>
			{
				1,
				2
			}
		},
		{
			new List<float>
			{
				26f,
				39f
			},
			new List<int>
			{
				1,
				2,
				3
			}
		},
		{
			new List<float>
			{
				39f,
				52f
			},
			new List<int>
			{
				2,
				3,
				4
			}
		},
		{
			new List<float>
			{
				52f,
				65f
			},
			new List<int>
			{
				2,
				3,
				4
			}
		},
		{
			new List<float>
			{
				65f,
				78f
			},
			new List<int>
			{
				3,
				4,
				5
			}
		},
		{
			new List<float>
			{
				78f,
				91f
			},
			new List<int>
			{
				3,
				4,
				5
			}
		},
		{
			new List<float>
			{
				91f,
				104f
			},
			new List<int>
			{
				4,
				5
			}
		},
		{
			new List<float>
			{
				104f,
				117f
			},
			new List<int>
			{
				4,
				5
			}
		}
	};

	/// <summary>
	/// Page key of the final page (x 104), the target of LastChapterTransition.
	/// </summary>
	private int LastChapter = 8;

	private Vector2 tempPos;

	public bool asyncMove;

	private bool FirstLoad;

	private bool synced;

	/// <summary>
	/// True at start so no unlock runs after a chapter pan until UnlockChapter clears it.
	/// </summary>
	private bool transitionFinished = true;

	private bool progressLevel;

	private bool FBAFail;

	private bool wrongChapter;

	private bool transitionLastChapter;

	private float CachedPosX;

	private float TempPosX;

	private int LastFoundCurrentLevel;

	private Transform[] Backgrounds;

	public GameObject BackgroundsHolder;

	public GameObject LSCamera;

	public UIPanel chapterPanel;

	public bool chapterFaded;

	public float MoveRatio;

	/// <summary>
	/// Shared by the chapter pan and the last-chapter pan; each start resets transitionTime to 0.
	/// </summary>
	public float TimeToTransition;

	public float transitionTime;

	public float SwipeRatio;

	public static int FreePlayLevel = 6;

	public static int FBALevel = 11;

	public static int chpTwoStart = 17;

	public static int CurrentLevel = 1;

	public static int PreviousLevel;

	/// <summary>
	/// Chapter of CurrentLevel, set by SetCurrentLevel; Defines.CurrentChapter is the one that
	/// decides which levels may unlock.
	/// </summary>
	public static int CurrentChapter;

	public static int CurrentVisibleChapter;

	public static int CurrentPageChapter;

	public static string CurrentLevelName = string.Empty;

	public static string PreviousLevelName = string.Empty;

	public static string nextLevel = string.Empty;

	public static bool freePlayUnlocked = false;

	public static bool unhideLS = false;

	public static bool changeChapter = false;

	public static bool allowSync = true;

	public static bool allowCloudSync = false;

	public static bool isMoving = false;

	public static bool mainMenuCancelled = false;

	public static bool firstSync = true;

	public static bool transitionChapters;

	public static bool switchChapters;

	public static bool gated;

	public static bool openFBA;

	/// <summary>
	/// Read by Update after a chapter pan to choose the gate or Gizmos screen; cleared there.
	/// </summary>
	public static bool playButton;
}
