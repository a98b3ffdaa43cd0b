/*
 * On a click, plays the touched clip at once, queues a crossfade back to idle, and ignores further
 * clicks until the touched clip's length has counted down.
 */
using UnityEngine;
public class AnimationStateController : MonoBehaviour
{
	public string idleAnimation = "";
	public string touchedAnimation = "";
	
	float _timer = 0f;
	public void Start()
	{
		_timer = 0f;
	}
	void Update()
	{
		if(_timer > 0f)
		{
			_timer -= Time.deltaTime;
		}
	}
	
	void OnClick()
	{
		if(_timer <= 0f)
		{
			_timer = this.GetComponent<Animation>()[touchedAnimation].length;
			this.GetComponent<Animation>().CrossFadeQueued(touchedAnimation, 0.3f, QueueMode.PlayNow);
			this.GetComponent<Animation>().CrossFadeQueued(idleAnimation, 0.3f, QueueMode.CompleteOthers);
		}
	}
	
}
