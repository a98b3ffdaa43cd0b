using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ToolTipTests : EngineTest
{
    private class TargetCondition : ICondition
    {
        public TargetCondition()
        {
            Parser["{m}"] = () => "30";
        }
    }

    [Fact]
    public void HeldItShowsItsConditionsTextUnlessLocked()
    {
        GameObject icon = new GameObject("Icon");
        icon.AddComponent<BoxCollider>();
        ToolTip tip = icon.AddComponent<ToolTip>();
        tip.Bubble = new GameObject("Bubble");
        tip.Bubble.transform.parent = icon.transform;
        tip.Bubble.SetActive(false);
        tip.Title = new GameObject("Title").AddComponent<UILabel>();
        tip.Content = new GameObject("Content").AddComponent<UILabel>();
        tip.TooltipID = 150;
        tip.condition = new TargetCondition();

        EngineHost.Press(icon, true);
        Assert.True(tip.Bubble.activeSelf);
        Assert.Equal(LocalizationImporter.Get("ToolTip_150_Title"), tip.Title.text);
        Assert.Equal(LocalizationImporter.Get("ToolTip_150_Content").Replace("{m}", "30"), tip.Content.text);
        EngineHost.Press(icon, false);
        Assert.False(tip.Bubble.activeSelf);

        tip.IsEnabled = false;
        EngineHost.Press(icon, true);
        Assert.False(tip.Bubble.activeSelf);
    }
}
