/*
 * Coordinates the enter and exit transitions of the Transition components beneath this object and
 * derives one overall State from them. BeginEnter and BeginExit reset a counter and start each
 * child whose object is active in the hierarchy. Children report back through OnStateChange, which
 * counts each start up and each finish down, and sets State to Stable or Closed when the count
 * falls to zero. OnUpdate notices the State change and runs CheckCallbacks, which can destroy the
 * screen once it is closed and fires the one-shot CallBack when no transition is running. Init
 * runs lazily from Awake or from either Begin method.
 */
using System;
using System.Collections;
using UnityEngine;

public class TransitionManager : ScreenComponent
{
    private TransitionState LastState;
    public Action<ScreenDefinition> CallBack;
    public bool B_Debug;

    /// <summary>
    /// Number of child transitions started but not yet finished; IsInTransition is true whenever
    /// this is nonzero.
    /// </summary>
    public int transitioncount;

    private bool Isinit;
    public ScreenDefinition RunScreenAfterTransition;
    private Transition[] Children = new Transition[0];
    public TransitionState State = TransitionState.Closed;
    public bool AutoDestoryOnExit = true;

    public bool IsInTransition
    {
        get
        {
            return transitioncount != 0;
        }
    }
    void Awake()
    {
        if(!Isinit)
            Init();
    }
	void Init()
	{
        Isinit = true;
	    LastState = State;
	    RunScreenAfterTransition = null;

	    // Passing true also collects children on inactive objects, but Begin and End only drive
	    // the children that are active in the hierarchy.
	    Children = (Transition[])GetComponentsInChildren(typeof(Transition), true);

		
		foreach (var child in Children) {
			child.State = State;

			child.TransitionStateChange = OnStateChange;


		}
	}
	
	
    public override void OnFocus(IDictionary args)
    {
        // Once this screen has gained focus, closing it no longer destroys it.
        AutoDestoryOnExit = false;
        base.OnFocus(args);

    }
    void DebugItems()
	{
		foreach (var child in Children) {
			child.DebugStuff();
		}
	}

	public override void OnUpdate()
	{
        if (B_Debug)
        {
            DebugItems();
        }
        if (LastState != State)
        {
            LastState = State;
            CheckCallbacks();

        }
    }

    public void OnStateChange(TransitionState state)
    {
        switch (state)
        {
            case TransitionState.Enter:
                // Only the first child to start moves State to Enter; for example, two entering
                // children raise the count to 2, and State turns Stable only after both report
                // Stable.
                if (transitioncount == 0)
                {
                    State = TransitionState.Enter;
                }
                transitioncount++;
                break;
            case TransitionState.Stable:
                transitioncount--;
                if(transitioncount<=0)
                    State = TransitionState.Stable;
                break;
            case TransitionState.Exit:
                if (transitioncount == 0)
                {
                    State = TransitionState.Exit;
                }
                transitioncount++;
                
                break;
            case TransitionState.Closed:
                transitioncount--;
                if (transitioncount <= 0)
                    State = TransitionState.Closed;
                break;
        }
    }

    private void CheckCallbacks()
    {
        if (State == TransitionState.Closed && AutoDestoryOnExit)
        {
            ScreenManager.DestoryScreen(gameObject);
        }

        if (!IsInTransition &&  CallBack!=null)
        {
            CallBack(RunScreenAfterTransition);
            // Cleared so that each assigned callback runs at most once.
            CallBack = null;
        }
        
    }

    public bool BeginEnter()
    {
        if(!Isinit)
            Init();
        if (B_Debug)
            Debug.Log("Enter Called");
        if (State == TransitionState.Stable || State == TransitionState.Enter)//alread entered
        {
            return false;
        }
        else if (State == TransitionState.Exit)// end the current transitions
        {
            End();
            
        }
        State = TransitionState.Enter;

		transitioncount = 0;
		foreach (var child in Children) {
			if(child.gameObject.activeInHierarchy)
				child.BeginEnter();
		}

        // No active child started a transition, so the enter completes at once.
        if (!IsInTransition)
        {
            State = TransitionState.Stable;

        }
        return true;
    }
	public void BeginExit()
	{
        if (!Isinit)
        Init();
        if (State == TransitionState.Closed || State == TransitionState.Exit)
        {
            return;
        }
        else if (State == TransitionState.Enter)
        {
            End();
        }
		transitioncount = 0;
        State = TransitionState.Exit;

		foreach (var child in Children) {
			if(child.gameObject.activeInHierarchy)
				child.BeginExit();
		}
        if (!IsInTransition)
        {
            State = TransitionState.Closed;

        }
    }
    public void End()
    {
        foreach (var child in Children)
        {
            if (child.gameObject.activeInHierarchy)
                child.End();
        }
    }

}
