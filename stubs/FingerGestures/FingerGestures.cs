// Stand-in for the FingerGestures plugin (drag and swipe recognisers): no touch input exists here;
// EngineHost.Drag and EngineHost.Swipe raise the gestures on every live, enabled recogniser.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FingerGestures
{
    [Flags]
    public enum SwipeDirection
    {
        None = 0,
        Right = 1 << 0,
        Left = 1 << 1,
        Up = 1 << 2,
        Down = 1 << 3,
        Horizontal = Left | Right,
        Vertical = Up | Down,
        All = Horizontal | Vertical,
    }
}

public enum ContinuousGesturePhase
{
    None,
    Started,
    Updated,
    Ended,
}

// Positions and moves are in screen pixels, as the plugin gives them.
public class Gesture
{
    public Vector2 StartPosition;

    public Vector2 Position;

    public GestureRecognizer Recognizer;
}

public class DragGesture : Gesture
{
    // Move since the previous event of this drag.
    public Vector2 DeltaMove;

    // Move since the drag started.
    public Vector2 TotalMove;

    public ContinuousGesturePhase Phase;
}

public class SwipeGesture : Gesture
{
    public FingerGestures.SwipeDirection Direction;

    public Vector2 Move;

    // Pixels a second.
    public float Velocity;
}

public abstract class GestureRecognizer : MonoBehaviour
{
}

public abstract class GestureRecognizer<T> : GestureRecognizer where T : Gesture
{
    public delegate void GestureEventHandler(T gesture);

    public event GestureEventHandler OnGesture;

    // Copies made by Instantiate start without listeners, as the engine does not copy events.
    protected internal override void EngineCopied(Component source)
    {
        OnGesture = null;
    }

    internal void Raise(T gesture)
    {
        gesture.Recognizer = this;
        if (OnGesture != null)
        {
            OnGesture(gesture);
        }
    }

    // Raises gesture (one copy each, made by make) on every live, enabled recogniser of type R;
    // returns how many received it.
    internal static int RaiseOnAll<R>(Func<T> make) where R : GestureRecognizer<T>
    {
        int count = 0;
        foreach (R rec in EngineHost.LiveBehaviours<R>())
        {
            if (rec != null && rec.enabled && rec.gameObject.activeInHierarchy)
            {
                rec.Raise(make());
                count++;
            }
        }
        return count;
    }
}

public class DragRecognizer : GestureRecognizer<DragGesture>
{
    // A whole drag of delta pixels from start: Started (no move), Updated (the move), Ended (no
    // move), delivered at once to every live, enabled DragRecognizer.
    internal static int RaiseDrag(Vector2 start, Vector2 delta)
    {
        int count = 0;
        ContinuousGesturePhase[] phases =
        {
            ContinuousGesturePhase.Started, ContinuousGesturePhase.Updated, ContinuousGesturePhase.Ended
        };
        foreach (ContinuousGesturePhase phase in phases)
        {
            bool moving = phase == ContinuousGesturePhase.Updated;
            bool moved = phase != ContinuousGesturePhase.Started;
            count = RaiseOnAll<DragRecognizer>(() => new DragGesture
            {
                StartPosition = start,
                Position = moved ? start + delta : start,
                DeltaMove = moving ? delta : Vector2.zero,
                TotalMove = moved ? delta : Vector2.zero,
                Phase = phase,
            });
        }
        return count;
    }
}

public class SwipeRecognizer : GestureRecognizer<SwipeGesture>
{
    // A swipe of move pixels from start, lasting duration seconds, on every live, enabled
    // SwipeRecognizer.
    internal static int RaiseSwipe(FingerGestures.SwipeDirection direction, Vector2 start, Vector2 move, float duration)
    {
        return RaiseOnAll<SwipeRecognizer>(() => new SwipeGesture
        {
            Direction = direction,
            StartPosition = start,
            Position = start + move,
            Move = move,
            Velocity = move.magnitude / duration,
        });
    }
}
