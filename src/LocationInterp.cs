using UnityEngine;

/// <summary>
/// Slides its transform to End's position at Speed units a second: a frame piece of
/// PowerupFadeSurround follows its End there, and the Spreader's mover runs from one side of the
/// board to the other after Init.
/// </summary>
public class LocationInterp : MonoBehaviour
{
    public Transform End;

    /// <summary>
    /// 20 is one grid cell per 0.05 s, the pace of the spreader's row sweep.
    /// </summary>
    public float Speed = 20f;

    /// <summary>
    /// Seconds from Init to the start of the slide (the spreader's sweep hits its first cell 2 s
    /// after it starts).
    /// </summary>
    public float Delay;

    private float wait;

    /// <summary>
    /// Puts the transform at start and its End at end; the slide begins after Delay.
    /// </summary>
    public void Init(Vector3 start, Vector3 end)
    {
        transform.position = start;
        End.position = end;
        wait = Delay;
    }

    private void Update()
    {
        if (wait > 0f)
        {
            wait -= Time.deltaTime;
            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, End.position, Speed * Time.deltaTime);
    }
}
