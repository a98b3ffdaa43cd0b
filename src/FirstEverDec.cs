/*
 * Drives the first tutorial block. On attach its jiggle animation is sampled and stopped. When the
 * block reaches the queue, input is locked, the grid paused, tutorial 11 shown and the jiggle
 * played. While the game view is on top and this block is current, Update pauses again with a
 * helper screen once the block falls below three rows from the top, and on the next frame allows
 * slams. Its first registration queues a FillBottomRow event.
 */
using UnityEngine;
using System.Collections;

public class FirstEverDec : Decoration
{
    int state = 0;
    bool ran = false;

    public FirstEverDec()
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
        b.anim.GetComponent<Animation>().Sample();
        b.anim.GetComponent<Animation>().Stop();
    }
    
    void OnQueue()
    {
        InputPlane.AllowSwipe = false;
        InputPlane.allowSlams = false;
        Spawner.AllowQueueToShow = false;
        Gridv2.Grid.Pause();
		
        ScreenManager.AddScreen("Tutorial", new System.Collections.Hashtable() { { "TTID", 11 } });

        AttachedTo.anim.GetComponent<Animation>().Play();
    }

    void Update()
    {
        if (ScreenManager.TopScreenName != "GameView")
            return;

        if (Spawner.Instance.Current != AttachedTo)
            return;

        if (state == 0)
        {
            if (AttachedTo.transform.position.y < Gridv2.Grid.GRID_HEIGHT - 3)
            {
                InputPlane.AllowSwipe = false;
                Gridv2.Grid.Pause();
				
				ScreenManager.AddScreen("TutorialHelper", new System.Collections.Hashtable() { { "state", 1 } });
				
                state++;
                return;
            }
        }
        if (state == 1)
        {
            InputPlane.allowSlams = true;
            state++;
        }        
    }
    
    bool OnReg()
    {
        if (ran)
            return true;

        ran = true;
        Gridv2.Grid.AddEvent(new Gridv2.GridEvents.FillBottomRow(AttachedTo));

        return true;
    }
}
