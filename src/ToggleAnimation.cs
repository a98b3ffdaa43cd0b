/*
 * Turns the Animation component on with this component unless SelfHandlesEnabled, and always turns
 * it off with it.
 */
using UnityEngine;
[RequireComponent(typeof(Animation))]
public class ToggleAnimation : MonoBehaviour
{
	public bool SelfHandlesEnabled;

	void OnEnable()
	{
		if(!SelfHandlesEnabled) GetComponent<Animation>().enabled = true;
	}

	void OnDisable()
	{
		GetComponent<Animation>().enabled = false;
	}

}
