/*
 * Each update, the On/Off visuals follow the saved sounds-muted flag. A click mutes both SFX and
 * ambient sound if either one is playing, or unmutes both if both are muted, and flags a save.
 */
using UnityEngine;

public class Button_MuteAllAudio : ScreenComponent {
	/// <summary>
	/// Shown while sound plays (On) or while all of it is muted (Off).
	/// </summary>
	public GameObject On, Off;

	public override void OnUpdate ()
	{
		bool muted = BoolLookup.Get(BoolType.SoundsMuted);
		On.SetActive(!muted);
		Off.SetActive(muted);
	}

	public override void Clicked ()
	{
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
