/// <summary>
/// Points per scoring event, read from VisualStuff.Scorelookup.
/// </summary>
public static class ScoreLookup
{
    public static int GetScore(ScoreType type)
    {
        return VisualStuff.Scorelookup[type];
    }

    /// <summary>
    /// The score type of a match of count blocks: 3, 4, 5, or 6 and more.
    /// </summary>
    public static ScoreType MatchType(int count)
    {
        if (count <= 3)
        {
            return ScoreType.Match3;
        }
        if (count == 4)
        {
            return ScoreType.Match4;
        }
        if (count == 5)
        {
            return ScoreType.Match5;
        }
        return ScoreType.Match6Plus;
    }
}
