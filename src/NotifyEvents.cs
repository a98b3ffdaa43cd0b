/*
 * A ScreenComponent that runs an assignable callback on click and then the base click handling.
 * Create attaches one to an object and chooses the animation name it plays.
 */
using UnityEngine;
using System;

public class NotifyEvents : ScreenComponent {

	public Action OnClickEvent;
	public override void Clicked ()
	{
		if(OnClickEvent != null) OnClickEvent();
		base.Clicked ();
	}

	public static NotifyEvents Create(GameObject OnObject , string Anim = "")
	{
		NotifyEvents notify = OnObject.AddComponent<NotifyEvents>();
		// If the object's Animation has no clip named Anim but does have a default clip, the
		// default clip's name is used instead.
		if(notify.GetComponent<Animation>() && notify.GetComponent<Animation>()[ Anim ] == null && notify.GetComponent<Animation>().clip != null)
		{
			Anim = notify.GetComponent<Animation>().clip.name;
		}
		notify.PlayAnimation = Anim;
		return notify;
	}
}
