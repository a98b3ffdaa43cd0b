/*
 * Places eight fade pieces around a rectangle given in main-camera world coordinates, converting
 * each point through screen space into the UI camera's space. SetDimentions stores the four bounds
 * and moves each piece's End transform; when first is set, Update repeats the call on the next two
 * frames from the stored bounds. LateUpdate then stretches the Left and Right bars to fill the
 * vertical gap between the Top and Bottom pieces.
 */
using UnityEngine;

public class PowerupFadeSurround : MonoBehaviour {
    public LocationInterp Top;
    public LocationInterp Bottom;
    public LocationInterp Left;
    public LocationInterp Right;

    public LocationInterp TopRight;
    public LocationInterp TopLeft;
    public LocationInterp BottomRight;
    public LocationInterp BottomLeft;

    Vector3 LastTopV;
    Vector3 LastBottomV;
    Vector3 LastLeftV;
    Vector3 LastRightV;

    int RefreshPositions = 0;

    Vector3 temp;
    static Camera _uiCamera;
    public void SetDimentions(Vector3 TopV, Vector3 BottomV, Vector3 LeftV, Vector3 RightV, bool first = true)
    {
        LastTopV = TopV;
        LastBottomV = BottomV;
        LastLeftV = LeftV;
        LastRightV = RightV;

        Vector3 Pos = Vector3.zero;
        Pos.y = TopV.y;
        // Type 1 replaces only y, so Top keeps its current x.
        SetPosition(Top.End, Pos, 1);

        Pos.x = LeftV.x;
        SetPosition(TopLeft.End, Pos, 0);

        // Left and Right sit at the vertical midpoint: for bottom -2 and top 4, y is -2 + 6/2 = 1.
        Pos.y = BottomV.y + (TopV.y - BottomV.y) / 2f;
        SetPosition(Left.End, Pos, 0);

        Pos.y = BottomV.y;
        SetPosition(BottomLeft.End, Pos, 0);

        Pos.x = 0;
        SetPosition(Bottom.End, Pos, 1);

        Pos.x = RightV.x;
        SetPosition(BottomRight.End, Pos, 0);

        Pos.y = BottomV.y + (TopV.y - BottomV.y) / 2f;

        SetPosition(Right.End, Pos, 0);

        Pos.y = TopV.y;
        SetPosition(TopRight.End, Pos, 0);

        // Only the first call arms the refresh, so the two follow-up calls from Update don't
        // re-arm it.
        if(first)


        RefreshPositions = 2;

    }
    void SetPosition(Transform t, Vector3 position, int type)
    {

        // temp is shared with GetUIPos: loading t's current world position first lets types 1 and
        // 2 keep the unchanged axis, and local z is then zeroed.
        temp = t.transform.position;
        t.position = GetUIPos(position, type);
        temp = t.localPosition;
        temp.z = 0;
        t.localPosition = temp;
    }

    Vector3 GetUIPos(Vector3 World, int type)
    {
        // Type 0 converts the whole point and flattens z, 1 replaces only y, 2 only x, and any
        // other value takes the raw conversion.
        if (type == 0)
        {
            temp = WorldToUI(World);
            temp.z = 0;
        }
        else if (type == 1)
        {
            temp.y = WorldToUI(World).y;
        }
        else if (type == 2)
        {
            temp.x = WorldToUI(World).x;
        }
        else
        {
            temp = WorldToUI(World);
        }
        return temp;

    }

    public static Vector3 WorldToUI(Vector3 world)
    {
        // Main game camera world point to screen point, then UI camera screen point back to world.
        return uiCamera.ScreenToWorldPoint(Initalizer.MainGameCamera.WorldToScreenPoint(world));
    }
    public static Vector3 UIToWorld(Vector3 world)
    {
        return Initalizer.MainGameCamera.ScreenToWorldPoint(uiCamera.WorldToScreenPoint(world));
    }

    public static Camera uiCamera
    {
        get
        {
            // Looked up once and cached in a static shared by all instances.
            if (!_uiCamera)
                _uiCamera = ScreenManager.MainUICamera.GetComponent<Camera>();
            return _uiCamera;
        }
    }

    Vector3 SideScale = Vector3.one;
    float PixelSizeOfFade = 14;
    void LateUpdate()
    {
        //adjust height of left and right bars
        Vector3 sideBar = Top.transform.parent.localPosition - Bottom.transform.parent.localPosition;
        sideBar.y = Mathf.Abs(sideBar.y);
        sideBar.y -= Mathf.Abs(Top.transform.localPosition.y);
        sideBar.y -= Mathf.Abs(Bottom.transform.localPosition.y);
        // Bar height is the gap between the Top and Bottom parents minus both pieces' local y
        // offsets, over the 14-unit fade size: a gap of 300 with offsets of 7 each gives 286/14,
        // about 20.4.
        SideScale.y = sideBar.y / PixelSizeOfFade;
        Left.transform.localScale = SideScale;
        Right.transform.localScale = SideScale;
    }

    void Update()
    {
        if (RefreshPositions > 0)
        {
            RefreshPositions--;
            SetDimentions(LastTopV, LastBottomV, LastLeftV, LastRightV, false);
        }
    }
}
