using System;
using UnityEngine;

/// <summary>
/// Scrolls this transform by drags, as AgeGate's picker does by hand: while a finger is down it
/// follows the drags and holds still between them; once the finger is up it coasts, slowing down,
/// and springs back inside its bounds (x from MinX to MaxX, y from MinZ to MaxZ), past which a
/// drag pulls it at most Buffer.
/// </summary>
public class KineticScrolling : MonoBehaviour
{
    public float MinX, MaxX, MinZ, MaxZ;

    public float Buffer = 40f;

    public float SpringStrength = 2f;

    /// <summary>
    /// How fast a coast slows down: 4 leaves about 2% of the speed after a second.
    /// </summary>
    public float Deceleration = 4f;

    /// <summary>
    /// The scroll position, which this transform's local position follows.
    /// </summary>
    public Vector2 sliding;

    /// <summary>
    /// World point of the finger at the last drag.
    /// </summary>
    public Vector3 FingerPos;

    /// <summary>
    /// Whether a finger holds the content; set by the owner, which receives the touches.
    /// </summary>
    public Func<bool> GetFingerDown;

    private Vector2 veloc;

    private bool dragged;

    /// <summary>
    /// Moves by d this frame. Past a bound, a drag further out shrinks to nothing as it nears
    /// Buffer of overshoot.
    /// </summary>
    public void OnDrag(Vector2 d)
    {
        d.x *= Give(sliding.x, d.x, MinX, MaxX);
        d.y *= Give(sliding.y, d.y, MinZ, MaxZ);
        veloc = d / Time.deltaTime;
        dragged = true;
        Camera cam = UICamera.mainCamera;
        if (cam)
        {
            FingerPos = cam.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    private float Give(float at, float d, float min, float max)
    {
        float over = d < 0f ? min - at : (d > 0f ? at - max : 0f);
        return 1f - Mathf.Clamp01(over / Buffer);
    }

    private void Update()
    {
        bool held = GetFingerDown();
        if (!held)
        {
            veloc = NGUIMath.SpringLerp(veloc, Vector2.zero, Deceleration, Time.deltaTime);
        }
        else if (!dragged)
        {
            // Held with no drag since the last frame: it stays under the finger.
            veloc = Vector2.zero;
        }
        dragged = false;
        sliding += veloc * Time.deltaTime;
        sliding.x = Mathf.Clamp(sliding.x, MinX - Buffer, MaxX + Buffer);
        sliding.y = Mathf.Clamp(sliding.y, MinZ - Buffer, MaxZ + Buffer);
        Vector2 inside = new Vector2(Mathf.Clamp(sliding.x, MinX, MaxX), Mathf.Clamp(sliding.y, MinZ, MaxZ));
        if (!held && inside != sliding)
        {
            // Outside the bounds the coast ends and the spring pulls it back.
            veloc = Vector2.zero;
            sliding = NGUIMath.SpringLerp(sliding, inside, SpringStrength, Time.deltaTime);
        }
        transform.localPosition = sliding;
    }
}
