/*
 * Answers a yes/no question about the current game state for each BoolType value by reading static
 * state on the grid, spawner, Defines, audio library and screen manager. Get is one switch, and
 * any value without its own case returns false through default.
 */
using UnityEngine;

//Class which contains the definitions for the visibilty conditions.
public class BoolLookup
{

	public static bool Get(BoolType type)
	{
		switch (type)
		{
		case BoolType.SmorasorousAlive :
			return ColorSucker.CurrentSucker != null && ColorSucker.TBlock != null;
		case BoolType.AllowSpreader :
			// Scans every column of the row at GRID_HEIGHT - 5. It returns true at the first
			// column that holds a game block, and false when the row is empty.
			for(int i =0;i<Gridv2.Grid.GRID_WIDTH;i++){
				if(Gridv2.Grid.GetBlock(i , Gridv2.Grid.GRID_HEIGHT - 5 , Gridv2.Grid.BlockReturn.GameBlock ) != null){
					return true;
				}
			}
			return false;
			
		case BoolType.IsNotChallenge :
			return !Gridv2.Grid.CurrentGame.isChallenge;
		case BoolType.NetworkConnected :
			return true;
			
		case BoolType.CanPassGame :
			return false;
			
		case BoolType.GridObjectAtRow7 :
			return false;
		case BoolType.ScoreMultActive :
			// The as cast gives null both when no score-multiplier gizmo is current and when the
			// current gizmo is another type; both cases report false.
			ScoreMultiplier scoreMultiplier = Gizmo.GetCurrent(Gizmo.Gizmos.ScoreMult) as ScoreMultiplier;
			if(scoreMultiplier == null) return false;
			return scoreMultiplier.LifeTime > 0;
		case BoolType.AmbientMuted:
			return AudioLibrary.GetIsMutted(AudioType.Ambient);
		case BoolType.SFXMuted:
			return AudioLibrary.GetIsMutted(AudioType.SFX);
		case BoolType.HasLastChances:
			return Defines.LastChanceCount > 0;
		case BoolType.CanPassWithDeath:
			return Defines.Energy > 1;
		case BoolType.ScreenIsGame:
			return ScreenManager.TopScreen.name == "GameView";
		case BoolType.CanPauseGame:
			return
				(    Spawner.GameOverStage == GameState.Play //Game is alive
				 || 
				     (
						!Spawner.PlayerTapped //And player didn't touch screen
						&& Spawner.GameOver //And it's either pause state
						&& !Gridv2.Grid.RunningEvent //And no events are taking place like  recicle or flowfetti
						&& !Gridv2.Grid.IsDirty //And nothing is falling
					 )
				) || ScreenManager.TopScreenName == "ObjectiveShow"; //Or it's the Progeressbar
		case BoolType.FreePlayUnlocked:
			return Defines.IsFreePlayUnlocked;
		case BoolType.SoundsMuted :
			return AudioLibrary.GetIsMutted(AudioType.Ambient) && AudioLibrary.GetIsMutted(AudioType.SFX);
		case BoolType.UnlockedMoreMoves :
			// enoughLeft becomes true only for a SpawnCount lose condition with Count below 10, or
			// a Timed one with TimeRemaining below 20. For example, Count 8 sets it and Count 12
			// does not; a null lose condition or one of another type leaves it false.
			bool enoughLeft = false;
			if(Spawner.GameConditions.LC != null)
			if(Spawner.GameConditions.LC is Condition.SpawnCount)
				if( ((Condition.SpawnCount)Spawner.GameConditions.LC).Count < 10 ) enoughLeft = true;

			if(Spawner.GameConditions.LC is Condition.Timed)
				if( ((Condition.Timed)Spawner.GameConditions.LC).TimeRemaining < 20 ) enoughLeft = true;

			return Defines.GetHighScore(VisualStuff.LevelToAllowMoreMoves) > 0 && enoughLeft;
		case BoolType.OnLevelSelection :
			return !LevelMenu.OnMenu;
		case BoolType.UnlockedColorSwap :
			// ReverseUnlock maps a product to a level, and the product counts as unlocked once
			// that level has a high score above zero. A product missing from the dictionary throws
			// KeyNotFoundException.
			return Defines.GetHighScore(VisualStuff.ReverseUnlock[ StoreDefinitions.ProductType.ColorSwap ]) > 0;
		case BoolType.UnlockedStaticDischarge :
			return Defines.GetHighScore(VisualStuff.ReverseUnlock[ StoreDefinitions.ProductType.StaticDischarge ]) > 0;
		case BoolType.UnlockedSpreader :
			return MB_Analytics.LookAndGetPersistant("FreePlayPlay") >= 3;
		case BoolType.UnlockedFMHOD :
			return Defines.GetHighScore(VisualStuff.ReverseUnlock[ StoreDefinitions.ProductType.MistakeFreezer]) > 0;
		case BoolType.SpawnCountLargerThanZero:
			
			// Only a SpawnCount lose condition with Count of zero or less gives false; no lose
			// condition, or one of another type, gives true.
			if(Spawner.GameConditions.LC == null)
				return true;
			
			if ((Spawner.GameConditions.LC is Condition.SpawnCount))
				return ((Condition.SpawnCount)Spawner.GameConditions.LC).Count > 0;
			
			return true;

		case BoolType.IsQuestMode :
			return !Spawner.IsFreeMode;
		case BoolType.IsFreeMode :
			return Spawner.IsFreeMode;
			
		case BoolType.AllowInGamePowerUps :
			return ( Spawner.GameOverStage == GameState.Play && !Spawner.WaitingForTap ) || ScreenManager.TopScreenName == "Tutorial";
		case BoolType.IsNotTutorial :
			// Example: a tutorial level with LoadedLevel 4 gives false, and so does the Tutorial
			// screen on top while CurrentLevel is anything but 7.
			return //This if anded with the gamestates to check if we're not playing the tutorial
				!( (LevelParser.IsTutorialLevel && Spawner.LoadedLevel <= 10) //If its a tutorial level AND it's low enough level to not count

					||
						( ScreenManager.TopScreenName == "Tutorial" && Defines.CurrentLevel != 7)  
						);

		default:
			return false;
		}
	}
}
