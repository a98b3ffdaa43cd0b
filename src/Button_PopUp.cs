/*
 * A pop-up button that shows either a text label or a sprite, chosen from its entry dictionary,
 * and reports its index to the owning Loader_PopUp when clicked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Button_PopUp : ScreenComponent
{
    public UISprite Sprite;
    public UILabel Text;
    Loader_PopUp parent;
    int ID;
    public void Set(IDictionary entry, Loader_PopUp parent, int ID)
    {
        this.parent = parent;
        Sprite.enabled = false;
        Text.enabled = false;
        this.ID = ID;
        // Text wins when present; otherwise the entry must hold a Sprite key, because that value
        // is read without a check.
        if (entry.Contains("Text"))
        {
            Text.enabled = true;
            Text.text = entry["Text"].ToString();
        }
        else
        {
            Sprite.enabled = true;
            Sprite.spriteName = entry["Sprite"].ToString();
        }
    }

    public override void Clicked()
    {
        parent.Click(ID);
    }
}
