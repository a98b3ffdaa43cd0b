/// <summary>
/// Scoring events; each has its points in VisualStuff.Scorelookup.
/// </summary>
public enum ScoreType
{
    ClearBonus,
    Blobs,
    Bombs,
    Cages,
    Individual,
    IndividualPlus,
    Match3,
    Match4,
    Match5,
    Match6Plus,
    P1,
    P2,
    P3,
    P1P1,
    P1P2,
    P1P3,
    P2P2,
    P2P3,
    P3P3,
    SpecificMatches,
    Splats,
    Splats_Black,
    Splats_Purple,
    SplatsLayer,
    LightBulb,
    Inky,
}
