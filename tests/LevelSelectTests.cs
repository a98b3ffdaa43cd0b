/*
 * Starts LevelSelect.LastChapterTransition with CurrentPageChapter at 6 and the LSCamera at
 * position 7, then checks that a quarter second is enough to bring the camera's x to chapter 8's
 * position.
 */
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class LevelSelectTests : EngineTest
{
    [Fact]
    public void PanToTheLastPageTakesAFifthOfASecondAPage()
    {
        GameObject map = new GameObject("LevelSelect");
        map.AddComponent<Animation>();
        LevelSelect select = map.AddComponent<LevelSelect>();
        select.LSCamera = new GameObject("LSCamera");
        select.LSCamera.transform.localPosition = LevelSelect.chapterToPosition[7];
        // The camera rests on chapter 6's page, one before the last.
        LevelSelect.CurrentPageChapter = 6;

        select.LastChapterTransition();
        EngineHost.Run(0.25f);
        Assert.Equal(LevelSelect.chapterToPosition[8].x, select.LSCamera.transform.localPosition.x);
    }
}
