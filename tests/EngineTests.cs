/*
 * Checks that the "Press" preset scales a button to about 0.85 after 0.1 s, returns it to 1 after
 * a further 0.2 s, and then disables the animation.
 */
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class EngineTests : EngineTest
{
    [Fact]
    public void ButtonPresetScalesThroughFramesAndStops()
    {
        GameObject button = new GameObject("Button");
        SimpleButtonAnimation anim = button.AddComponent<SimpleButtonAnimation>();
        anim.HolderName = "Press";
        anim.Play();

        EngineHost.Step(0.1f);
        Assert.Equal(0.85f, button.transform.localScale.x, 2);
        Assert.True(anim.enabled);

        EngineHost.Run(0.2f);
        Assert.Equal(1f, button.transform.localScale.y, 2);
        Assert.False(anim.enabled);
    }
}
