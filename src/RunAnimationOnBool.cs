/*
 * Plays one of two named clips on the attached Animation each time the inherited IsEnabled flag
 * changes. On enable and at Start, it poses the object on the first frame of the clip opposite to
 * the current flag and leaves nothing playing.
 */
using UnityEngine;

public class RunAnimationOnBool : ScreenComponent
{
    public string OnEnableAnim;
    public string OnDisableAnim;

    public override void OnEnableChange()
    {
        // Stopping first cuts off whichever clip is still running before the new one starts.
        GetComponent<Animation>().Stop();
      
        if(IsEnabled)
        GetComponent<Animation>().Play(OnEnableAnim);
        else
            GetComponent<Animation>().Play(OnDisableAnim);
        base.OnEnableChange();
    }

    void OnEnable()
    {
        GetComponent<Animation>().Stop();
        if (Main_Debug)
        {
            Console.Log(IsEnabled);
        }
        if ((IsEnabled))
        {
            // Play, Sample and Stop apply the clip's first frame at once without leaving the clip
            // running.
            GetComponent<Animation>().Play(OnDisableAnim);
            GetComponent<Animation>().Sample();
            GetComponent<Animation>().Stop();
        }
        else
        {
            GetComponent<Animation>().Play(OnEnableAnim);
            GetComponent<Animation>().Sample();
            GetComponent<Animation>().Stop();
        }

    }
    /// <summary>
    /// Repeats the posing step at Start.
    /// </summary>
    void Start()
    {
        OnEnable();
    }
}
