/// <summary>
/// Phase of a screen transition; a new transition starts Closed.
/// </summary>
public enum TransitionState
{
    Closed = 0,
    Enter,
    Stable,
    Exit,
}
