/*
 * Switches a challenge UI between five views: gizmos, instructions, win, fail and complete. Each
 * ChangeTo method turns on exactly one of them and turns off the other four. OnEnable picks the
 * view from Spawner.LoadedLevel. Update polls a static flag on LoadChallengeIcons and shows the
 * complete view when that flag is raised. Instance points to the component whose Start ran last.
 */
using System;
using UnityEngine;

public class ChallengeGizmos : MonoBehaviour
{   
    public GameObject gizmos;
    public UILabel Instructions;
    public UILabel Win;
    public UILabel Fail;
    public UILabel Complete;

    private static ChallengeGizmos _instance;
    public static ChallengeGizmos Instance
    {
        get
        {
            return _instance;
        }
    }

	// Use this for initialization	

	void Start ()
    {
        // Instance is set in Start, and Unity runs OnEnable before Start, so Instance is still
        // null during the first OnEnable.
        _instance = this;

	}

    void OnEnable()
    {
        Console.Log(Spawner.LoadedLevel);
        // Level numbers of 1000 or above take the win/fail branch, and lower numbers show the
        // instructions.
        if (Spawner.LoadedLevel >= 1000)
        {
            Console.Log(Defines.GetChallengeScore(Spawner.LoadedLevel));
            // For example, LoadedLevel 1003 with a stored score of 1 shows Win, while a score of 0
            // or 2 shows Fail.
            if(Defines.GetChallengeScore(Spawner.LoadedLevel) == 1)           
                ChangeToWin();            
            else
                ChangeToFail();                
        }
        else
            ChangeToInstructions();
        
        
    }

    void Update()
    {
        if (LoadChallengeIcons.challengesComplete)
        {
            // The flag is cleared before switching, so the complete view is applied once for each
            // time the flag is raised instead of on every frame.
            LoadChallengeIcons.challengesComplete = false;
            ChangeToComplete();
        }
    }
    public void ChangeToGizmos()
    {
        Instructions.gameObject.SetActive(false);
        Win.gameObject.SetActive(false);
        Fail.gameObject.SetActive(false);
        gizmos.SetActive(true);
        Complete.gameObject.SetActive(false);
    }
    public void ChangeToInstructions()
    {
        gizmos.SetActive(false);
        Instructions.gameObject.SetActive(true);
        Win.gameObject.SetActive(false);
        Fail.gameObject.SetActive(false);
        Complete.gameObject.SetActive(false);
    }
    public void ChangeToWin()
    {
        gizmos.SetActive(false);
        Instructions.gameObject.SetActive(false);
        Win.gameObject.SetActive(true);
        Fail.gameObject.SetActive(false);
        Complete.gameObject.SetActive(false);
    }
    public void ChangeToFail()
    {
        gizmos.SetActive(false);
        Instructions.gameObject.SetActive(false);
        Win.gameObject.SetActive(false);
        Fail.gameObject.SetActive(true);
        Complete.gameObject.SetActive(false);
    }
    public void ChangeToComplete()
    {
        gizmos.SetActive(false);
        Instructions.gameObject.SetActive(false);
        Win.gameObject.SetActive(false);
        Fail.gameObject.SetActive(false);
        Complete.gameObject.SetActive(true);
    }
}
