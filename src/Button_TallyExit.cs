using UnityEngine;

public class Button_TallyExit : ScreenComponent
{
	public override void Clicked ()
	{
		Exit();
	}
	
	/// <summary>
	/// Static so other code can take the same exit as this button.
	/// </summary>
	public static void Exit()
	{
		
	}
}
