using EnumExtensions;
using UnityEngine;

/// <summary>
/// The surface the player plays on (with the Spawner, view Scene/Spawner): while the game view
/// is on top, a horizontal drag steers the falling piece between columns and a downward swipe
/// slams it. Its DragRecognizer and SwipeRecognizer give the gestures.
/// </summary>
public class InputPlane : MonoBehaviour
{
    public static InputPlane Instance;
    public static bool IsFingerDown;
    public static bool AllowSwipe = true;
    public static bool allowSlams = true;

    /// <summary>
    /// Rows a second a slammed piece starts with.
    /// </summary>
    const float SlamVelocity = 30f;

    /// <summary>
    /// Columns dragged that have not yet made a whole column (less than half a column either way).
    /// </summary>
    float Dragged;

    /// <summary>
    /// The world width that the screen spans, so a drag moves the piece by as many columns as it
    /// moves world units.
    /// </summary>
    public static float width
    {
        get
        {
            return 2f * Camera.main.orthographicSize * Camera.main.aspect;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GetComponent<DragRecognizer>().OnGesture += (gesture) =>
        {
            if (ScreenManager.TopScreenName == "GameView")
            {
                OnDragRec(gesture);
            }
        };
        GetComponent<SwipeRecognizer>().OnGesture += (gesture) =>
        {
            if (AllowSwipe && ScreenManager.TopScreenName == "GameView" && gesture.Direction.Has(FingerGestures.SwipeDirection.Down))
            {
                Slam();
            }
        };
    }

    /// <summary>
    /// Turns the drag's move (screen pixels) into whole columns for the piece to head for.
    /// </summary>
    public void OnDragRec(DragGesture gesture)
    {
        IsFingerDown = gesture.Phase != ContinuousGesturePhase.Ended;
        Spawner s = Spawner.Instance;
        if (!s.Current)
        {
            Dragged = 0;
            return;
        }
        Dragged += gesture.DeltaMove.x / Screen.width * width * VisualStuff.HSensitivity;
        // The nearest whole column, so a drag of two columns' width is two in spite of rounding.
        int columns = Mathf.RoundToInt(Dragged);
        Dragged -= columns;
        s.newX = Mathf.Clamp(s.newX + columns, 0, Gridv2.Grid.GRID_WIDTH - 1);
    }

    /// <summary>
    /// Drops the steered piece straight down fast; it lands through Spawner.CollisionCheck.
    /// </summary>
    public static void Slam()
    {
        Block b = Spawner.Instance.Current;
        if (!allowSlams || !b || b.State != BlockState.UserControlled || !Gridv2.Grid.AllowBlockMovement)
        {
            return;
        }
        b.isSlammed = true;
        b.fallDelay = 0;
        b.SetState(BlockState.Falling);
        b.fallingVelocity = SlamVelocity;
    }
}
