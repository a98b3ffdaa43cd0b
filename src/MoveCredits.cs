/*
 * Scrolls a credits grid upward on its own at speed, easing in over one second after each release,
 * and lets the user drag it vertically. While a touch is held the auto-scroll pauses. The grid's y
 * is capped at MaxY, and downward moves stop at MinY.
 */
using UnityEngine;

public class MoveCredits : MonoBehaviour {
    public Transform Grid;
   

    public float speed;
    private float RampUp = 0;

    public float MaxY = 1000;
    public float MinY = 693;


    private bool userControlled = false;

    void OnDrag(Vector2 Delta)
    {
        MoveDelta(Delta);
    }
    void OnEnable()
    {
        if (Grid)
        {
            Grid.localPosition = new Vector3(0, 0, -1);
        }
    }
    /// <summary>
    /// -2 marks that no touch is held.
    /// </summary>
    int currentTouch = -2;
    void OnPress(bool press)
    {
        if (press)
        {
            RampUp = 0;
            currentTouch = UICamera.currentTouchID;
        }
        else
        {
            currentTouch = -2;
        }
    }

    void MoveDelta(Vector3 Delta)
    {
        Delta.x = 0;
        Vector3 Loc = Grid.localPosition;

        if (Loc.y < MinY && Delta.y < 0)
        {
            Delta.y = 0;
        }
        Loc +=  Delta;


        // Upward moves from below MinY aren't clamped, so the grid can start at y 0 from OnEnable
        // and rise into range.
        if (Delta.y < 0 && Loc.y < MinY)
        {
            Loc.y = MinY;
        }
        if (Loc.y > MaxY)
        {
            Loc.y = MaxY;
        }

        Grid.localPosition = Loc;
    }
    void Update()
    {
        if (currentTouch != -2)
        {
            return;
        }
        if (RampUp < 1)
        {
            RampUp += Time.deltaTime;
            if (RampUp > 1)
            {
                RampUp = 1;
            }
        }
        // RampUp scales the speed from 0 to 1 over the first second after a release, so scrolling
        // resumes gradually.
        MoveDelta(new Vector3(0, Time.deltaTime * speed * RampUp, 0));
    }
}
