/// <summary>
/// Gives the current text for a placeholder in a condition's text, such as "{c}".
/// </summary>
public delegate string GetConditionStringValue();
