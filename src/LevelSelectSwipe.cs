using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level map's swipe controller, on the map camera (LevelSelect.LSCamera) with a
/// DragRecognizer and a SwipeRecognizer. The map's pages sit at LevelSelect.chapterToPosition's x
/// values: page 1 is the main menu and page c + 1 holds chapter c (LevelSelect.CurrentPageChapter
/// is c, the page in view less one). While the level menu is the top screen and the map is not
/// moving on its own, a drag moves the camera and on release it slides to the nearest page; a swipe
/// turns one page. Each frame the camera moves, it keeps CurrentPageChapter, the pages' widgets, the
/// backgrounds, the page dots and the level menu's HUD in step with it.
/// </summary>
[RequireComponent(typeof(DragRecognizer), typeof(SwipeRecognizer))]
public class LevelSelectSwipe : MonoBehaviour
{
    /// <summary>
    /// Camera position where the current gesture started; LevelSelect's own moves keep its x.
    /// </summary>
    public static Vector2 savePos;

    /// <summary>
    /// True while the map is dragged or sliding, so a tap on it does nothing.
    /// </summary>
    public static bool buttonsLocked;

    /// <summary>
    /// Set by a screen button's click: the touch was the button's, so a drag under way ends.
    /// </summary>
    public static bool buttonPressed;

    /// <summary>
    /// Set by the main menu's play button: the HUD leaves the main menu at once.
    /// </summary>
    public static bool playButton;

    /// <summary>
    /// Where LevelSelect.Init puts the camera.
    /// </summary>
    private const int MainMenuPage = 1;

    /// <summary>
    /// Units a second while sliding to a page: a page (13 units) in 0.2 s, LevelSelect's pan time
    /// per chapter.
    /// </summary>
    private const float SlideSpeed = 65f;

    private bool dragging;

    private bool sliding;

    private float targetX;

    private int dragEndFrame = -1;

    private float shownX = float.NaN;

    private int menuShown = -1;

    private void Awake()
    {
        // The gate levels are the last levels before each gated chapter: 16, 32, 48, 64 and 80.
        if (LevelSelect.levelToGate.Count == 0)
        {
            foreach (int firstLevel in LevelSelect.chapterToGateLevel.Values)
            {
                LevelSelect.levelToGate.Add(firstLevel - 1);
            }
        }
        GetComponent<DragRecognizer>().OnGesture += OnDragGesture;
        GetComponent<SwipeRecognizer>().OnGesture += OnSwipeGesture;
    }

    /// <summary>
    /// Sets LevelSelect.CurrentVisibleChapter to the page nearest the map camera.
    /// </summary>
    public static void FindVisibleChapter()
    {
        LevelSelect.CurrentVisibleChapter = PageAt(LevelSelect.Instance.LSCamera.transform.localPosition.x);
    }

    private static int PageAt(float x)
    {
        int page = 0;
        foreach (KeyValuePair<int, Vector3> p in LevelSelect.chapterToPosition)
        {
            if (Mathf.Abs(p.Value.x - x) < Mathf.Abs(LevelSelect.chapterToPosition[page].x - x))
            {
                page = p.Key;
            }
        }
        return page;
    }

    /// <summary>
    /// Gestures move the map only on the level menu and while no unlock or pan of LevelSelect runs.
    /// </summary>
    private bool Allowed
    {
        get
        {
            LevelSelect map = LevelSelect.Instance;
            return ScreenManager.TopScreenName == "LevelMenu" && !LevelSelect.transitionChapters && !LevelSelect.changeChapter
                && !(map && map.GetComponent<Animation>().isPlaying);
        }
    }

    private void OnDragGesture(DragGesture gesture)
    {
        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            dragging = Allowed;
            if (dragging)
            {
                sliding = false;
                buttonsLocked = true;
                savePos.x = transform.localPosition.x;
            }
        }
        else if (dragging && gesture.Phase == ContinuousGesturePhase.Updated)
        {
            Camera cam = GetComponent<Camera>();
            float moved = cam.ScreenToWorldPoint(gesture.Position).x - cam.ScreenToWorldPoint(gesture.StartPosition).x;
            float first = LevelSelect.chapterToPosition[0].x;
            float last = LevelSelect.chapterToPosition[LevelSelect.chapterToPosition.Count - 1].x;
            SetX(Mathf.Clamp(savePos.x - moved, first, last));
        }
        else if (dragging && gesture.Phase == ContinuousGesturePhase.Ended)
        {
            dragging = false;
            dragEndFrame = Time.frameCount;
            // A swipe of the same gesture has already picked the page.
            if (!sliding)
            {
                SlideTo(PageAt(transform.localPosition.x));
            }
        }
    }

    private void OnSwipeGesture(SwipeGesture gesture)
    {
        int turn = gesture.Direction == FingerGestures.SwipeDirection.Left ? 1
            : (gesture.Direction == FingerGestures.SwipeDirection.Right ? -1 : 0);
        // A swipe that ends a drag turns from the page where the drag started; one on its own from
        // the page the map is at or sliding to.
        bool endsDrag = dragging || Time.frameCount == dragEndFrame;
        if (turn == 0 || !(endsDrag || Allowed))
        {
            return;
        }
        if (!endsDrag)
        {
            savePos.x = sliding ? targetX : transform.localPosition.x;
        }
        SlideTo(PageAt(savePos.x) + turn);
    }

    private void SlideTo(int page)
    {
        targetX = LevelSelect.chapterToPosition[Mathf.Clamp(page, 0, LevelSelect.chapterToPosition.Count - 1)].x;
        sliding = true;
        buttonsLocked = true;
    }

    private void SetX(float x)
    {
        Vector3 p = transform.localPosition;
        p.x = x;
        transform.localPosition = p;
    }

    /// <summary>
    /// Runs after LevelSelect's Update, which moves the camera for unlocks and pans.
    /// </summary>
    private void LateUpdate()
    {
        if (buttonPressed)
        {
            buttonPressed = false;
            if (dragging)
            {
                dragging = false;
                SlideTo(PageAt(transform.localPosition.x));
            }
        }
        // LevelSelect's own pans take the camera over.
        sliding &= !LevelSelect.changeChapter && !LevelSelect.transitionChapters;
        if (sliding)
        {
            SetX(Mathf.MoveTowards(transform.localPosition.x, targetX, SlideSpeed * Time.deltaTime));
            sliding = transform.localPosition.x != targetX;
            savePos.x = transform.localPosition.x;
        }
        buttonsLocked = dragging || sliding;
        if (playButton)
        {
            playButton = false;
            ShowMenu(false);
        }
        float x = transform.localPosition.x;
        if (x != shownX)
        {
            shownX = x;
            ShowPage(x);
        }
    }

    private void ShowPage(float x)
    {
        int page = PageAt(x);
        float pageWidth = LevelSelect.chapterToPosition[1].x - LevelSelect.chapterToPosition[0].x;
        LevelSelect.CurrentPageChapter = page - 1;
        // Page c + 1 is registered under c; only pages that share the screen with the camera keep
        // their widgets on.
        foreach (KeyValuePair<int, Chapters> p in LevelSelect.PageNumbers)
        {
            p.Value.SetActive(Mathf.Abs(LevelSelect.chapterToPosition[p.Key + 1].x - x) < pageWidth);
        }
        foreach (KeyValuePair<List<float>, List<int>> range in LevelSelect.positionToBackground)
        {
            if (x >= range.Key[0] && x <= range.Key[1])
            {
                foreach (Transform bg in LevelSelect.BGs)
                {
                    bg.gameObject.SetActive(range.Value.Exists(n => n.ToString() == bg.name));
                }
                break;
            }
        }
        foreach (PageDot dot in LevelMenu.pagination)
        {
            if (dot)
            {
                dot.SetCurrent(dot.name == page.ToString());
            }
        }
        // The main menu shows only while the camera rests on its page.
        ShowMenu(page == MainMenuPage && Mathf.Approximately(x, LevelSelect.chapterToPosition[page].x));
    }

    private void ShowMenu(bool menu)
    {
        if (LevelMenu.Instance && menuShown != (menu ? 1 : 0))
        {
            menuShown = menu ? 1 : 0;
            LevelMenu.Instance.HideHud(menu, menu);
        }
    }
}
