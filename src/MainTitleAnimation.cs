/*
 * Plays the title's Intro animation the first time LevelMenu is the top screen, then switches to
 * Idle once Intro ends; state 2 is final, so this runs once per component.
 */
using UnityEngine;

public class MainTitleAnimation : MonoBehaviour {
    int state = 0;
    void Update()
    {
        if (state == 0)
        {
            if (ScreenManager.TopScreenName == "LevelMenu")
            {
                state = 1;
                GetComponent<Animation>().Play("Intro");
            }
        }
        else if (state == 1)
        {
            if (!GetComponent<Animation>().IsPlaying("Intro"))
            {
                state = 2;
                GetComponent<Animation>().Play("Idle");
            }
        }
    }
}
