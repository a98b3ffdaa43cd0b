namespace NameLookup.Challenges
{
    /// <summary>
    /// Events that an EventTracker condition counts; the number is its TrackingID.
    /// </summary>
    public enum GET_Types
    {
        BoardClear = 0,
        Phase1 = 1,
        Phase2 = 2,
        Phase3 = 3,
        Special_Combos = 4,
    }
}
