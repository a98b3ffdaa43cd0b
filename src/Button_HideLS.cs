/*
 * Toggles the level menu between shown and hidden by setting its static fade flags. RotateButton
 * turns the button 180 degrees while the menu is hidden. It relies on the instance that Start
 * sets.
 */
using UnityEngine;

public class Button_HideLS : ScreenComponent {
	private static Button_HideLS _instance;
	public static Button_HideLS Instance{ get { return _instance; } }
	void Start() {
		_instance = this;
	}
	public override void Clicked()
	{
		if(LevelMenu.active == false){
			LevelMenu.active = true;
			LevelMenu.alphaOff = true;
			LevelMenu.time = 0;
			LevelMenu.fadeTimer = 0;
			LevelMenu.turnOff = true;
		}else if(LevelMenu.active == true){
			LevelMenu.active = false;
			LevelMenu.alphaOff = false;
			LevelMenu.time = 0;
			LevelMenu.turnOff = true;
		}
	}
	
	public static void RotateButton(bool hidden) {
		if(hidden)
			_instance.gameObject.transform.localEulerAngles = new Vector3(0,0,180);
		else
			_instance.gameObject.transform.localEulerAngles = Vector3.zero;
	}
}
