/*
 * Serializable data holder that pairs a BoolType and an ArgsLookup type with three strings.
 */
using System;

[Serializable]
public class TEBOBContainer
{
    public BoolType Type;
    public string AddScreen;
    public string ErrorIcon;
    public string ErrorMessage;
    public ScreenArgsLookupType ArgsLookup;

}
