/*
 * On click, pauses the grid with a countdown unless AllowCountDown is off and the game is not
 * over.
 */
using UnityEngine;

public class PauseGridEvent : ScreenComponent {
	
	public bool AllowCountDown = true;
	
	public override void Clicked ()
	{
		if(AllowCountDown || Spawner.GameOver)
			Gridv2.Grid.Pause();
		else
			Gridv2.Grid.PauseWithoutCountDown();

	}
	
}
