// Stand-in for NGUI 2.x's UIFont (an asset referenced by labels): no glyphs; a font measures text
// from its character count.
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class UIFont : MonoBehaviour
{
    public enum SymbolStyle
    {
        None,
        Uncolored,
        Colored,
    }

    // Width of one character, in lines (a printed size is in units of the font's line height;
    // the label's localScale turns it into local units).
    public float charWidth = 0.5f;

    static UIFont plain;

    // A font on no object, for labels that have none.
    internal static UIFont Plain
    {
        get
        {
            if (plain == null)
            {
                plain = new UIFont();
            }
            return plain;
        }
    }

    static readonly Regex ColorCode = new Regex(@"\[([0-9a-fA-F]{6}|-)\]");

    // Size of the text when printed: x is the longest line's characters times charWidth, y the
    // number of lines. With encoding on, colour codes ([rrggbb], [-]) take no room.
    public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
    {
        if (string.IsNullOrEmpty(text))
        {
            return Vector2.zero;
        }
        if (encoding)
        {
            text = ColorCode.Replace(text, "");
        }
        string[] lines = text.Split('\n');
        int longest = 0;
        foreach (string line in lines)
        {
            longest = Math.Max(longest, line.TrimEnd('\r').Length);
        }
        return new Vector2(longest * charWidth, lines.Length);
    }
}
