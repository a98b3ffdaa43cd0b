// Stand-in for NGUI 2.x's UICamera: marks a camera as the UI's; the touch state that the game
// reads while a message is delivered. Input is delivered by EngineHost.Click/Press/DragObject.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // Id of the touch being delivered: -1 is the left mouse button (what EngineHost sends),
    // -100 when nothing is being delivered.
    public static int currentTouchID = -100;

    // The UICamera delivering the current message, or null.
    public static UICamera current;

    // The camera of the first live, enabled UICamera, or null.
    public static Camera mainCamera
    {
        get
        {
            UICamera first = First;
            return first != null ? first.GetComponent<Camera>() : null;
        }
    }

    internal static UICamera First
    {
        get
        {
            foreach (UICamera cam in EngineHost.LiveBehaviours<UICamera>())
            {
                return cam;
            }
            return null;
        }
    }
}
