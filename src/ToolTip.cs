using UnityEngine;

/// <summary>
/// Hold-to-read help on an icon: while pressed it shows Bubble with the title and text of
/// VisualStuff.HoldToolTips[TooltipID], localized, the text's tags filled in from condition when
/// one is given. It shows nothing while not IsEnabled (a locked boost).
/// </summary>
public class ToolTip : ScreenComponent
{
    public int TooltipID;

    public ICondition condition;

    public GameObject Bubble;

    public UILabel Title;

    public UILabel Content;

    private void OnPress(bool pressed)
    {
        if (pressed && IsEnabled)
        {
            VisualStuff.ToolTipHolder holder = VisualStuff.HoldToolTips[TooltipID];
            Title.text = LocalizationImporter.Get(holder.Title);
            string text = LocalizationImporter.Get(holder.Content);
            Content.text = condition != null ? condition.Parse(text) : text;
        }
        Bubble.SetActive(pressed && IsEnabled);
    }
}
