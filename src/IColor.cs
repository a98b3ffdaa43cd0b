using UnityEngine;

/// <summary>
/// Something with a colour that the animations on it are tinted with.
/// </summary>
public interface IColor
{
    Color32 BaseColor { get; }
}
