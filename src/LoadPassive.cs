/// <summary>
/// Applies an achievement stage's passive bonus to the vars of the game being set up.
/// </summary>
public delegate void LoadPassive(ref Gridv2.GridInstanceVars vars);
