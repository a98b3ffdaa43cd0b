/*
 * A banner that slides in and waits for a click to slide out. OnFocus rebuilds the challenge icon
 * and resets state to -1 with the panel hidden. OnUpdate, only while this screen is on top,
 * enables the panel and plays Enter, holds the icon's rotation until Enter ends, then waits in
 * state 1; a click plays Exit, and the screen is removed when Exit finishes.
 */
using UnityEngine;
using System.Collections;

public class ObjectivePanel : ScreenComponent
{
    public UIPanel panel;
    public Animation anim;
    public string Enter;
    public string Exit;

    public Transform IconPosition;
    GameObject Icon;
    Quaternion iconRotation;

    public int state = -1;
    public float IdleTime;
    public override void OnFocus(System.Collections.IDictionary args)
    {
        if (Icon)
        {
            Destroy(Icon);
        }
        if (IconPosition)
        {
            Icon = LevelParser.ButtonForChallenge(IconPosition, "Last");
        }
        if (Icon)
        {
            iconRotation = Icon.transform.rotation;
        }
        panel.enabled = false;
        state = -1;
    }

    public override void OnUpdate()
    {
        // Pausing while covered keeps Enter from playing behind another screen.
        if (ScreenManager.TopScreen != gameObject.transform.root.gameObject)
        {
            return;
        }
        switch (state)
        {
            case -1:
                panel.enabled = true;
                state++;
                anim.Play(Enter);
                AudioLibrary.CreateAudio("BannerEnter");
                break;
            case 0:
                if (Icon)
                {
                    // Holds the icon at the rotation captured in OnFocus on every frame of Enter.
                    Icon.transform.rotation = iconRotation;
                }
                if (!anim.IsPlaying(Enter))
                {
                    state++;
                }
                break;
            case 1:
                break;
            case 2:
                if (!anim.IsPlaying(Exit))
                {
                    ScreenManager.RemoveScreen(gameObject, null, false);
                }
                break;
        }
    }
    public override void Clicked()
    {
        // Clicks count only in state 1, after Enter has finished, so repeated clicks can't restart
        // Exit.
        if (state == 1)
        {
            anim.Play(Exit);
            AudioLibrary.CreateAudio("BannerExit");
            state++;
        }
    }
}
