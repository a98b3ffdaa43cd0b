/// <summary>
/// Colours counted for achievements and colour objectives; the numbers are the Grid.BTA indexes,
/// and the first letter of each name is shown as its glyph tag.
/// </summary>
public enum AchievementKey
{
    Blue = 0,
    Red = 1,
    Yellow = 2,
    Green = 3,
    Cyan = 4,
    Orange = 5,
    Pink = 6,
}
