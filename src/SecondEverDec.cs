/*
 * Drives the second tutorial block. When it reaches the queue, input is locked, the grid paused
 * and tutorial 7 shown. On the first Update where the game view is on top and this block is
 * current, the helper screen opens at state 11. Registration turns swiping back on and returns
 * false.
 */
using UnityEngine;
using System.Collections;

public class SecondEverDec : Decoration
{
    int state = 0;

    public SecondEverDec()
        : base()
    {
        OnRegister += OnReg;
        OnAttach += Attach;
        OnUpdate += Update;
        OnQueueActivate += OnQueue;
    }

    void Attach(Block b)
    {
        AttachedTo = b;
        b.anim.Override("JiggleParty", false);
    }

    void OnQueue()
    {
        InputPlane.AllowSwipe = false;
        InputPlane.allowSlams = false;
        Gridv2.Grid.Pause();
		
		ScreenManager.AddScreen("Tutorial", new System.Collections.Hashtable() { { "TTID", 7 } });
    }

    void Update()
    {
        if (ScreenManager.TopScreenName != "GameView")
            return;

       
        if (Spawner.Instance.Current != AttachedTo)
            return;

        if (state == 0)
        {
			ScreenManager.AddScreen("TutorialHelper", new System.Collections.Hashtable() { { "state", 11 } });
			
            // Raising state makes the helper screen open only once.
            state++;
            
        }
    }

    bool OnReg()
    {
        InputPlane.AllowSwipe = true;
        return false;
    }
}
