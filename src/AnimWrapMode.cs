/*
 * Sets the wrap mode of one named clip on the attached Animation component and plays it at
 * startup, then restarts that clip on any frame when the component is not playing and the object
 * is active. The Start switch maps each value of the local enum to the Unity WrapMode of the same
 * name. An empty or null animName turns both methods into no-ops.
 */
using UnityEngine;

public class AnimWrapMode : MonoBehaviour {
    public enum Wrapmode
    {
        Default,
        Once,
        Loop,
        PingPong,
        Clamp,
        ClampForever,
    }

    public string animName;
    public Wrapmode wrap;

    void Start()
    {
        if (!string.IsNullOrEmpty(animName))
        {
            switch (wrap)
            {
                case Wrapmode.Default:
                    GetComponent<Animation>()[animName].wrapMode = WrapMode.Default;
                    break;
                case Wrapmode.Once:
                    GetComponent<Animation>()[animName].wrapMode = WrapMode.Once;
                    break;
                case Wrapmode.Loop:
                    GetComponent<Animation>()[animName].wrapMode = WrapMode.Loop;
                    break;
                case Wrapmode.PingPong:
                    GetComponent<Animation>()[animName].wrapMode = WrapMode.PingPong;
                    break;
                case Wrapmode.Clamp:
                    GetComponent<Animation>()[animName].wrapMode = WrapMode.Clamp;
                    break;
                case Wrapmode.ClampForever:
                    GetComponent<Animation>()[animName].wrapMode = WrapMode.ClampForever;
                    break;
            }
            // Play comes after the wrap mode is set, so the first playback already uses the chosen
            // mode.
            GetComponent<Animation>().Play(animName);
        }
    }

    void Update()
    {
        //if you disable the gameobject make sure the gameobject disables this object before you push play.
        if (!string.IsNullOrEmpty(animName) && gameObject.activeSelf && !GetComponent<Animation>().isPlaying)
        {           
            // A clip set to Once stops after its last frame, and this check then replays it the
            // next frame.
            GetComponent<Animation>().Play(animName);
        }
    }
}
