/*
 * Builds a generic pop-up from a dictionary: an Action<int> under Action, a list of button entries
 * under Buttons, and optional Icon and Message strings. OnFocus clears old buttons, spawns one
 * Button_PopUp per entry with its list index as ID, and spreads them evenly around the holder's
 * centre. A click stores that index, removes the screen, and only when the removal's transition
 * finishes passes the index to the callback. The static helpers build such dictionaries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Loader_PopUp : ScreenComponent
{
    public UISprite Icon;
    public UILabel Message;

    public Transform ButtonHolder;
    public GameObject ButtonPrefab;
    Vector3 ButtonCenter;

    Action<int> Callback;
    int clickedId;

    public override void OnFocus(IDictionary args)
    {
        //Destroy any old buttons for good measure
        for (int i = 0; i < ButtonHolder.childCount; i++)
        {
            // Unity's Destroy takes effect at the end of the frame, so childCount doesn't shrink
            // during this loop and each old child is reached.
            Destroy(ButtonHolder.GetChild(i).gameObject);
        }
        // Action and Buttons are cast without checks, so both keys are required.
        Callback = (Action<int>)args["Action"];

        //Adds the buttons
        IList Buttons = (IList)args["Buttons"];
        int ButtonId = 0;
        IDictionary TmpButton;
        GameObject TmpObj;
        List<GameObject> objs = new List<GameObject>();
        for (int i = 0; i < Buttons.Count; i++)
        {
            TmpButton = (IDictionary)Buttons[i];
            TmpObj = NGUITools.AddChild(ButtonHolder.gameObject, ButtonPrefab);

            TmpObj.name = "Button for ID: " + ButtonId;
            TmpObj.transform.localScale = ButtonPrefab.transform.localScale;
            TmpObj.GetComponentInChildren<Button_PopUp>().Set(TmpButton, this, ButtonId);
            ButtonId++;
            objs.Add(TmpObj);
        }
        float spacing = 100;
        // With three buttons fullWidth is 200, so x runs -100, 0, 100; a single button sits at 0.
        float fullWidth = (objs.Count - 1) * spacing;
        float curLoc = -fullWidth / 2f;
        for (int i = 0; i < objs.Count; i++)
        {
            Vector3 loc = objs[i].transform.localPosition;
            loc.x = curLoc;
            objs[i].transform.localPosition = loc;
            curLoc += spacing;
        }



        //Sets the Icons
        if (args.Contains("Icon"))
        {
            Icon.spriteName = args["Icon"].ToString();
            Icon.enabled = true;
        }
        else
        {
            Icon.enabled = false;
        }
        if (args.Contains("Message"))
        {
            Message.text = args["Message"].ToString();
            Message.enabled = true;
        }
        else
        {
            Message.enabled = false;
        }

    }

    public void Click(int id)
    {
        clickedId = id;
        // The callback waits for OnTransFinish, so the caller runs only after the pop-up has gone.
        ScreenManager.RemoveScreen(gameObject, OnTransFinish, true);
    }

    public void OnTransFinish(ScreenDefinition def)
    {
        Callback(clickedId);
    }

    /// <summary>
    /// Each label becomes a Text entry, and the index passed to the callback matches the label's
    /// position in Buttons.
    /// </summary>
    public static IDictionary DefaultHelper(Action<int> Callback, string Icon, string message, params string[] Buttons)
    {
        IDictionary def;
        def = new Hashtable();
        def.Add("Action", Callback);
        def.Add("Icon", Icon);
        def.Add("Message", message);
        IList buttons = new List<object>();
        for (int i = 0; i < Buttons.Length; i++)
        {
            buttons.Add(new Hashtable { { "Text", Buttons[i] } });
        }
        def.Add("Buttons", buttons);
        return def;
    }

    public static IDictionary DefaultMessage(Action<int> callback, string Icon, string message)
    {
        IDictionary def;
        def = new Hashtable();
        def.Add("Action", callback);
        def.Add("Icon", Icon);
        def.Add("Message", message);
        IList buttons = new List<object>();
        buttons.Add(new Hashtable { { "Text", "OK" } });
        def.Add("Buttons", buttons);
        return def;
    }
    public static IDictionary DefaultMessage( string Icon, string message)
    {
        IDictionary def;
        def = new Hashtable();
        // A do-nothing callback, because OnTransFinish invokes Callback without a null check.
        def.Add("Action", new Action<int>(x => { }));
        def.Add("Icon", Icon);
        def.Add("Message", message);
        IList buttons = new List<object>();
        buttons.Add(new Hashtable { { "Text", "OK" } });
        def.Add("Buttons", buttons);
        return def;
    }
}
