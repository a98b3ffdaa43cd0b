using UnityEngine;

/// <summary>
/// Forwards drag and press events to ToNotify and all its children; DontRequireReceiver means no
/// error when none handle them.
/// </summary>
public class DragNotify : MonoBehaviour
{
	public GameObject ToNotify;
	public void OnDrag (Vector2 delta)
	{
		ToNotify.BroadcastMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnPress(bool b)
	{
		ToNotify.BroadcastMessage("OnPress", b, SendMessageOptions.DontRequireReceiver);
	}
	public void OnDragBelowThresh(Vector2 D)
	{
		ToNotify.BroadcastMessage("OnDragBelowThresh", D, SendMessageOptions.DontRequireReceiver);
	}
}
