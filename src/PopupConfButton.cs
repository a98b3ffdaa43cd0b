/*
 * A pop-up button that removes its screen and passes its Recall value to the Action<int> given
 * under Callback in the focus arguments.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class PopupConfButton : ScreenComponent
{
    public int Recall;
    System.Action<int> CallBack;
    public override void OnFocus(System.Collections.IDictionary args)
    {
        if (args.Contains("Callback"))
        {
            CallBack = (System.Action<int>)args["Callback"];
        }
        base.OnFocus(args);
    }
    public override void Clicked()
    {
        ScreenManager.RemoveScreen(gameObject, null, true);
        // The callback runs right after removal is requested, not after the transition ends.
        CallBack.Invoke(Recall);
        base.Clicked();
    }
}
