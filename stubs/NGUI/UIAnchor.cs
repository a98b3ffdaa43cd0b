// Stand-in for NGUI 2.x's UIAnchor: keeps its camera (nothing is laid out), and the
// game's GetAnchorOffset, the screen point of a side of a pixel rect.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center,
    }

    public Camera uiCamera;

    // The point of rect (screen pixels, y up) at the given side: a corner, an edge's middle or the
    // centre. z is 0.
    public static Vector3 GetAnchorOffset(Side side, Rect rect)
    {
        float left = rect.x;
        float bottom = rect.y;
        float midX = rect.x + rect.width * 0.5f;
        float midY = rect.y + rect.height * 0.5f;
        float right = rect.x + rect.width;
        float top = rect.y + rect.height;
        switch (side)
        {
            case Side.BottomLeft: return new Vector3(left, bottom, 0f);
            case Side.Left: return new Vector3(left, midY, 0f);
            case Side.TopLeft: return new Vector3(left, top, 0f);
            case Side.Top: return new Vector3(midX, top, 0f);
            case Side.TopRight: return new Vector3(right, top, 0f);
            case Side.Right: return new Vector3(right, midY, 0f);
            case Side.BottomRight: return new Vector3(right, bottom, 0f);
            case Side.Bottom: return new Vector3(midX, bottom, 0f);
            default: return new Vector3(midX, midY, 0f);
        }
    }
}
