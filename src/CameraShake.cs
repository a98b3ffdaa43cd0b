/*
 * Shakes the camera by jittering its position around a stored origin with a decaying random
 * offset; Shake and Reset are static and act through the Instance set in Awake.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    private static Vector3 originPosition;
    private static float shake_decay = 0.3f;
    private static float shake_intensity;
    private static bool IsShaking;

    public static CameraShake Instance;
    private void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (shake_intensity > 0 && !Gridv2.Grid.IsPaused)
        {
            transform.position = originPosition + Random.insideUnitSphere * shake_intensity;
            shake_intensity -= shake_decay * Time.deltaTime;
            if (shake_intensity <= 0)
            {
                shake_intensity = 0f;
                IsShaking = false;
                transform.position = originPosition;
            }
        }
    }

    public static void Shake()
    {
        // The origin is captured only when a shake starts, so repeated calls restart at intensity
        // 0.3 without drifting; at a decay of 0.3 per second a shake lasts about one second, and
        // it holds still while the grid is paused.
        if (!IsShaking)
            originPosition = Instance.transform.position;
        shake_intensity = 0.3f;
        IsShaking = true;
    }

    public static void Reset()
    {
        if(Instance)
        {
            Instance.transform.position = originPosition;
        }
        shake_intensity = 0;
        IsShaking = false;
    }
}
