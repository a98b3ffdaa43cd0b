/// <summary>
/// Event kinds passed to Conditions.Update. Match carries the boxed int kind of match; Combo
/// carries null.
/// </summary>
public enum ConditionType
{
    ControlNewBlock,
    Match,
    Combo,
}
