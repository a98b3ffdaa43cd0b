/// <summary>
/// Stage of the game in progress, saved as a number in GridSer. A stage above 2 means play is
/// over.
/// </summary>
public enum GameState
{
    Play = 0,
    FillGrid = 1,
}
