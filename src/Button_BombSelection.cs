/*
 * A click sets the bomb screen's target to this button's world position, rounded to whole numbers.
 */
using UnityEngine;

public class Button_BombSelection : ScreenComponent {
	public override void Clicked ()
	{
		Vector3 position = this.transform.position;
		position.z = 0;
		
		Vector2 wp = (Vector2)Bombscreen.UIToWorld(position);
		wp.x = Mathf.Round(wp.x);
		wp.y = Mathf.Round(wp.y);
		
		Bombscreen.Instance.SetTarget(wp);
	}
}
