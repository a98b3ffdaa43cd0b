/*
 * Sets the next block color to this button's type, flagging an update only when the color changes.
 */
using UnityEngine;
using System;

public class Button_ColorSelection : ScreenComponent {
	public BlockType Type;
	public override void Clicked ()
	{
		if(Type != ColorScreen.NewBlockColor) {
			ColorScreen.NewBlockColor = Type;
			ColorScreen.UpdateNextBlock = true;
		}
	}
}
