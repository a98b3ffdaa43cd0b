/// <summary>
/// Store errors. Store keeps the last one as a number, where -1 means none and -2 a purchase
/// still running, so every value is 0 or more.
/// </summary>
public enum StoreError
{
    SetUpError = 0,
    GeneralError = 1,
    SystemException = 2,
    NotEnoughCurrency = 3,
    Warning = 4,
}
