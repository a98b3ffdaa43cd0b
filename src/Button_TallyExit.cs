using UnityEngine;

public class Button_TallyExit : ScreenComponent
{
	public override void Clicked ()
	{
		Exit();
	}
	
	/// <summary>
	/// Back to the map; static so other code can take the same exit as this button.
	/// </summary>
	public static void Exit()
	{
		ScreenManager.AddScreen("LevelMenu");
	}
}
