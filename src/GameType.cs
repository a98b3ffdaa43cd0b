/// <summary>
/// How a saved game was kept, stored as "version" in GameData. Collect keeps no board; Random
/// makes the blocks flash in when loaded.
/// </summary>
public enum GameType
{
    None = 0,
    Collect = 1,
    Random = 2,
}
