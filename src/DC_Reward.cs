/*
 * Once the static bragged flag is set, plays RewardIncrement once and waits for its length plus
 * 2.5 seconds. It then resets its own state and removes its screen, setting
 * Tally_DailyChallengeCollect.disable in the removal callback.
 */
using UnityEngine;

public class DC_Reward : MonoBehaviour
{
	public GameObject counter;

	private float timer = 0f;

	private float TimeToWait;

	private bool animPlayed = false;

	public static bool bragged = false;

	private void Start()
	{
		// Wait covers the animation's length plus a 2.5 second hold.
		TimeToWait = counter.GetComponent<Animation>()["RewardIncrement"].length + 2.5f;
		timer = 0f;
	}

	private void Update()
	{
		if (bragged)
		{
			Console.Log("Got here");
			// Starts only when no animation is playing on counter, and only once per brag.
			if (!counter.GetComponent<Animation>().isPlaying && !animPlayed)
			{
				Console.Log("Counter animation");
				counter.GetComponent<Animation>().Play("RewardIncrement");
				animPlayed = true;
			}
			if (timer < TimeToWait)
			{
				timer += Time.deltaTime;
			}
			else
			{
				bragged = false;
				timer = 0f;
				animPlayed = false;
				ScreenManager.RemoveScreen(gameObject, delegate
				{
					Tally_DailyChallengeCollect.disable = true;
				}, true);
			}
		}
	}
}
