/*
 * Forwards each drag delta to BroadcastTo and its children through BroadcastMessage, calling
 * Method.
 */
using UnityEngine;

public class DragBroadcaster : MonoBehaviour
{
	public GameObject BroadcastTo;

	public string Method = "OnDrag";

	private void OnDrag(Vector2 delta)
	{
		BroadcastTo.BroadcastMessage(Method, delta);
	}
}
