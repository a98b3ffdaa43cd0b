using UnityEngine;

/// <summary>
/// The Jiggle Party flare: from where it appears it flies to target, the block it turns into a
/// special, in FlightTime seconds of game time (SpendLeftOverLC changes the block 0.6 s after the
/// flare appears, and removes the flare after 2 s).
/// </summary>
public class JiggleParticle : MonoBehaviour
{
    public Vector3 target;

    public float FlightTime = 0.6f;

    private Vector3 start;

    private float time;

    private void Start()
    {
        start = transform.position;
    }

    private void Update()
    {
        time += Time.deltaTime * Gridv2.Grid.AnimationSpeed;
        transform.position = Vector3.Lerp(start, target, time / FlightTime);
    }
}
