/// <summary>
/// Where a condition's text is shown. Screens store it as a number, so the order matters.
/// </summary>
public enum ConditionStatus
{
    Gizmos,
    Pause,
    Gameview,
    Objective,
    TallyLose,
    TallyWin,
    Paywall,
    DailyChallenge,
}
