/*
 * On click, asks the screen manager to remove this button's object.
 */
using UnityEngine;

public class Button_CloseScreen : MonoBehaviour {
	private void OnClick () {
		ScreenManager.RemoveScreen(gameObject);
	}
}
