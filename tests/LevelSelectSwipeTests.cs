/*
 * Exercises LevelSelectSwipe on a camera placed at chapter 1's page, with the static map tables
 * cleared and LevelMenu as the top screen. Drags and swipes go through the engine host, and the
 * camera's x is read once it has snapped: in these asserts pages lie 13 units apart, and a drag
 * far to the right stops at 0. Gestures made while another screen is on top leave the camera
 * alone. A third test checks which page widgets stay enabled and which pagination dot lights after
 * one turn.
 */
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class LevelSelectSwipeTests : EngineTest
{
    private readonly GameObject cam;

    public LevelSelectSwipeTests()
    {
        // xUnit runs this before every test, so clearing the static tables here keeps pages and
        // dots from earlier tests out.
        ScreenManager._TopScreenName = "LevelMenu";
        LevelSelect.levelToGate.Clear();
        LevelSelect.PageNumbers.Clear();
        LevelSelect.chapterToPanel.Clear();
        LevelSelect.chapterToAnimation.Clear();
        LevelMenu.pagination.Clear();
        cam = new GameObject("LSCamera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<LevelSelectSwipe>();
        cam.transform.localPosition = LevelSelect.chapterToPosition[1];
        EngineHost.Step();
    }

    [Fact]
    public void DragSnapsToTheNearestPageAndStopsAtTheEnds()
    {
        // From 13, a drag of 5 falls back to 13 while a drag of 8 reaches 26, so the camera snaps
        // to whichever page is nearer.
        EngineHost.Drag(new Vector2(-5f, 0f));
        EngineHost.Run(0.5f);
        Assert.Equal(13f, cam.transform.localPosition.x);

        EngineHost.Drag(new Vector2(-8f, 0f));
        EngineHost.Run(0.5f);
        Assert.Equal(26f, cam.transform.localPosition.x);

        // A flick gives a drag and a swipe: together they turn one page.
        EngineHost.Drag(new Vector2(-8f, 0f));
        EngineHost.Swipe("left");
        EngineHost.Run(0.5f);
        Assert.Equal(39f, cam.transform.localPosition.x);

        // A 500 unit drag right from 39 would pass the first page; the camera stops at 0.
        EngineHost.Drag(new Vector2(500f, 0f));
        EngineHost.Run(1f);
        Assert.Equal(0f, cam.transform.localPosition.x);
    }

    [Fact]
    public void GesturesOnAnotherScreenLeaveTheMap()
    {
        ScreenManager._TopScreenName = "Gizmos";
        EngineHost.Swipe("left");
        EngineHost.Drag(new Vector2(-8f, 0f));
        EngineHost.Run(0.5f);
        // Still 13, so neither the swipe nor the drag moved the map while "Gizmos" was on top.
        Assert.Equal(13f, cam.transform.localPosition.x);
    }

    [Fact]
    public void OnlyThePagesInViewKeepTheirWidgetsAndTheirDotLights()
    {
        UIWidget menu = Page("MainMenu0");
        UIWidget chapter1 = Page("Chapter1");
        UIWidget chapter2 = Page("Chapter2");
        // One dot per chapter position; a dot counts as lit when its Current child is active.
        PageDot[] dots = new PageDot[LevelSelect.chapterToPosition.Count];
        for (int i = 0; i < dots.Length; i++)
        {
            dots[i] = new GameObject(i.ToString()).AddComponent<PageDot>();
            dots[i].Current = new GameObject("Current");
            LevelMenu.pagination.Add(dots[i]);
        }

        // After one swipe left, only the Chapter1 page keeps its widget enabled and only dot 2 is
        // lit.
        EngineHost.Swipe("left");
        EngineHost.Run(0.5f);
        Assert.False(menu.enabled);
        Assert.True(chapter1.enabled);
        Assert.False(chapter2.enabled);
        for (int i = 0; i < dots.Length; i++)
        {
            Assert.Equal(i == 2, dots[i].Current.activeSelf);
        }
    }

    /// <summary>
    /// A map page as the map's view has it: a Chapters with a widget, and for a chapter its level
    /// panel.
    /// </summary>
    private static UIWidget Page(string name)
    {
        // The page is kept inactive until Chapters has its Levels transform, so the component's
        // enable callbacks already see the panel.
        GameObject page = new GameObject(name);
        page.SetActive(false);
        GameObject levels = new GameObject("Levels");
        levels.transform.parent = page.transform;
        UIWidget widget = levels.AddComponent<UIWidget>();
        levels.AddComponent<UIPanel>();
        Chapters chapters = page.AddComponent<Chapters>();
        chapters.Levels = levels.transform;
        page.SetActive(true);
        return widget;
    }
}
