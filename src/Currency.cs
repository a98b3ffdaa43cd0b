using System;

/// <summary>
/// A currency the store sells for: Retrieval reads the player's amount and Set writes it.
/// </summary>
public class Currency
{
    public int CurrencyID;
    public string CurrencyName;
    public Func<int> Retrieval;
    public Action<int> Set;
}
