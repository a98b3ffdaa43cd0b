/*
 * Base MonoBehaviour for transitions. Setting State stores it and raises TransitionStateChange,
 * which does nothing by default; subclasses override the virtual hooks. Update logs the state when
 * BDebug is set and calls OnUpdate each frame only while the state is Closed or Exit.
 */
using System;
using UnityEngine;

public class Transition : MonoBehaviour
{
    private TransitionState _State;
    

    internal TransitionState State
    {
        get
        {
            return _State;
        }
        set
        {
            _State = value;
            TransitionStateChange(value);
        }
    }

    public bool BDebug;

    public Action<TransitionState> TransitionStateChange = (TransitionState n) => { };
    public virtual void BeginEnter()
    {

    }

    public virtual void BeginExit()
    {


    }

    public virtual void End()
    {

    }

    public virtual void OnUpdate()
    {

    }

    public virtual void DebugStuff()
    {
        Console.Log(State + ":" + (State == TransitionState.Closed || State == TransitionState.Exit), this);
    }



    private void Update()
    {
        if (BDebug)
        {
            DebugStuff();
        }
        if (State == TransitionState.Closed || State == TransitionState.Exit)
        {
            OnUpdate();
        }
    }
}
