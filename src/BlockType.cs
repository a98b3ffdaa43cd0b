using System;

/// <summary>
/// Block colours and kinds as flags. The seven colours are one bit each, in Grid.BTA order, and
/// Rainbow is all seven, so Rainbow.Has(colour) holds for every colour. Black, GridBlocker, None,
/// Solid and Quest lie outside the colour bits, so none of them counts as a colour. Saves and
/// level data store the number. ToString() gives the colour-button names in ColorScreen.
/// </summary>
[Flags]
public enum BlockType
{
    BaseNone = 0,
    Blue = 1,
    Red = 2,
    Yellow = 4,
    Green = 8,
    Cyan = 16,
    Orange = 32,
    Pink = 64,
    Rainbow = Blue | Red | Yellow | Green | Cyan | Orange | Pink,
    Black = 128,
    GridBlocker = 256,
    None = 512,
    Solid = 1024,
    Quest = 2048,
}
