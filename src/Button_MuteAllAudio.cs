using UnityEngine;

public class Button_MuteAllAudio : ScreenComponent {
	public override void Clicked ()
	{
		// If either channel is audible both are muted; only when both are muted are both unmuted.
		if(!AudioLibrary.GetIsMutted(AudioType.Ambient) || !AudioLibrary.GetIsMutted(AudioType.SFX)) {
			AudioLibrary.SetMutted(AudioType.SFX, true);
			AudioLibrary.SetMutted(AudioType.Ambient, true);
			CloudAndPrefs.MarkForSave = true;
		} else if(AudioLibrary.GetIsMutted(AudioType.SFX) && AudioLibrary.GetIsMutted(AudioType.Ambient)) {
			AudioLibrary.SetMutted(AudioType.SFX, false);
			AudioLibrary.SetMutted(AudioType.Ambient, false);
			CloudAndPrefs.MarkForSave = true;
		}
	}
}
