using UnityEngine;

/// <summary>
/// Sits on the "Toasty" pop-up (Initalizer.Toasty) beside its Animation.
/// </summary>
public class ToastyController : MonoBehaviour
{
    /// <summary>
    /// Called before the pop-up's clip plays. Play does not rewind a clip that is still playing, so
    /// a pop-up shown again before its clip ended is stopped, which rewinds it to its first frame.
    /// </summary>
    public void Reset()
    {
        GetComponent<Animation>().Stop();
    }
}
