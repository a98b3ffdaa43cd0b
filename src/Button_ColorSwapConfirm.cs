/*
 * Confirms a color swap. It closes the screen, plays a sound, creates a user-controlled block in
 * the chosen color and queues it, and shows a particle for three seconds. It then spends one swap
 * charge, saves locally and records a powerup use.
 */
using UnityEngine;
using EnumExtensions;

public class Button_ColorSwapConfirm : ScreenComponent {
	public override void Clicked (){
		ScreenManager.RemoveScreen(transform.root.gameObject);
		AudioLibrary.CreateAudio("ColorSwap");
		Block b = Spawner.CreateBlock(BlockState.UserControlled,ColorScreen.NewBlockColor,null,false);
		Spawner.InsertIntoQueue(b);
		Gridv2.TimedObject.Create(3f,MuckBuddieParticles.GetParticle("ColorPicker",b,b.transform.position));
		Defines.Color_Swap--;
		string key = NameLookup.Store.StoreIdentifiers.ColorSwap;
		string dkey = NameLookup.Store.AnalyticNames.ColorSwap;
		CloudAndPrefs.SaveToLocal();
		Button_Powerup.Used();
	}
}
