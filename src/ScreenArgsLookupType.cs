/// <summary>
/// Which arguments ScreenArgsLookUp builds for a screen; None adds none. Screens store the
/// number.
/// </summary>
public enum ScreenArgsLookupType
{
    None = 0,
    PassInGame,
    PassFromDeath,
    LastChanceToTally,
    UnlockToTally,
}
