/*
 * Plays the BeGone animation on the frame after DestroySquare is called, then destroys the object
 * once the animation finishes.
 */
using UnityEngine;

public class TutSquareEvent : MonoBehaviour 
{
	bool destroy;
	bool playAnim;
	void Update()
	{
		if(playAnim)
		{
			GetComponent<Animation>().Play("BeGone");
			destroy = true;
			playAnim = false;
		}
		if(destroy && !GetComponent<Animation>().isPlaying)
		{
			Destroy(gameObject);
			destroy = false;
		}
	}
	
	public void DestroySquare()
	{
		playAnim = true;
	}
}
