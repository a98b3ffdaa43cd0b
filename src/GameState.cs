/// <summary>
/// Stage of the game in progress, saved as a number in GridSer. A stage above 2 means play is
/// over.
/// </summary>
public enum GameState
{
    Play = 0,
    FillGrid = 1,
    /// <summary>
    /// The level is lost: play stops for the last chance and the end screens.
    /// </summary>
    GameOver = 3,
}
