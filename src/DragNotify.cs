/*
 * Forwards drag, press and below-threshold drag messages to ToNotify and all its children;
 * receivers are optional, so a missing handler raises no error.
 */
using UnityEngine;

public class DragNotify : MonoBehaviour
{
	public GameObject ToNotify;
	public void OnDrag (Vector2 delta)
	{
		ToNotify.BroadcastMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnPress(bool pressed)
	{
		ToNotify.BroadcastMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
	}
	public void OnDragBelowThresh(Vector2 delta)
	{
		ToNotify.BroadcastMessage("OnDragBelowThresh", delta, SendMessageOptions.DontRequireReceiver);
	}
}
