/*
 * Shows OnTrue and hides OnFalse while IsEnabled is true, does the reverse otherwise, and applies
 * this once at Start.
 */
using UnityEngine;

public class SetActiveOnBool : ScreenComponent
{

    public GameObject OnTrue;
    public GameObject OnFalse;

    public override void OnEnableChange()
    {

        OnTrue.SetActive(IsEnabled);
        OnFalse.SetActive(!IsEnabled);
        base.OnEnableChange();
    }
    void Start()
    {
        OnEnableChange();
    }
}
