/*
 * Snaps each collider entering this trigger onto this object's position, then passes it to
 * OnEvent.
 */
using System;
using UnityEngine;

public class CollisionNotifier : MonoBehaviour
{
	public Action<object> OnEvent;
	void OnTriggerEnter(Collider other)
	{
		other.transform.position = transform.position;
		OnEvent.Invoke(other);
	}

}
