/*
 * Hands out a random free reward: GetRandomId picks a reward id, OnFocus may replace it with id 3,
 * shows its button icon, and unlocks store object id + 50 for free.
 */
using UnityEngine;
using System.Collections;

public class Giftscreen : ScreenComponent {

	public Transform IconPos;

	GameObject Icon;

	public GameObject Exit;

	public override void OnFocus(IDictionary args)
	{

		var id = GetRandomId();

        //check if we are going to give them a forkzapper
         var product = (StoreDefinitions.ProductType)Store.GetObject(id + 50).GameEnumType;

        // Id 3 replaces a fork zapper before three free-play games, or a product whose
        // ReverseUnlock level has no high score.
        if(product == StoreDefinitions.ProductType.ForkZapper && MB_Analytics.LookAndGetPersistant("FreePlayPlay") < 3)
        {
            id = 3;
        }
        else if(VisualStuff.ReverseUnlock.ContainsKey(product) //science only
           && Defines.GetHighScore(VisualStuff.ReverseUnlock[product]) == 0) //and they don't have science
        {
                id = 3;
        }

		if (Icon)
		{
			Destroy(Icon);
		}

		Icon = ButtonCatalog.Get(IconPos, DailyChallengeMAnager.GetButtonNameForReward(id));

		Store.UnlockForFree(id + 50);
	}
	public int GetRandomId()
	{

        var maxEnergy = 5f;
        var prob = 100f;
        var minProbToNonResource = 30f;

        var threshold = Mathf.Clamp(Defines.Energy, 0, maxEnergy);
        threshold /= maxEnergy;
        // Energy is clamped to 0..5 and scaled, so the threshold runs from 100 at energy 0 down to
        // 30 at energy 5; at energy 2.5 it is 30 + 70 × 0.5 = 65.
        threshold = minProbToNonResource + (prob - minProbToNonResource) * (1.0f - threshold);

		// The int overload returns 0 to 99, so with a threshold of 100 the result is always 12.
		float rand = UnityEngine.Random.Range(0,100);
		if (rand < threshold)
		{
			return 12;
		}

		// The roll left above the threshold is rescaled to 0..1; for threshold 65 and roll 82 that
		// is 17 / 35 ≈ 0.49, so StaticRandom returns 1.
		var ratio = (rand - threshold) / (100 - threshold);



        return StaticRandom(ratio);
           
        
	}

	int StaticRandom(float percent)
	{
		
		float per = percent*100;
		
		if (per < 50)
			return 1;
		else if (per < 65) 
			return 8;
		else if (per < 75)
			return 6;
		else if (per < 85)
			return 11;
		else if (per < 90)
			return 13;
		else if (per < 95)
			return 4;
		else 
			return 5;
	}
}
