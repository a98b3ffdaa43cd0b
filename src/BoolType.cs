/// <summary>
/// Game states that BoolLookup.Get answers; a type it has no case for gives false.
/// </summary>
public enum BoolType
{
    SmorasorousAlive,
    AllowSpreader,
    IsNotChallenge,
    NetworkConnected,
    CanPassGame,
    GridObjectAtRow7,
    ScoreMultActive,
    AmbientMuted,
    SFXMuted,
    HasLastChances,
    CanPassWithDeath,
    ScreenIsGame,
    CanPauseGame,
    FreePlayUnlocked,
    SoundsMuted,
    UnlockedMoreMoves,
    OnLevelSelection,
    UnlockedColorSwap,
    UnlockedStaticDischarge,
    UnlockedSpreader,
    UnlockedFMHOD,
    SpawnCountLargerThanZero,
    IsQuestMode,
    IsFreeMode,
    AllowInGamePowerUps,
    IsNotTutorial,
    ShowPassButton,
}
