// Stand-in for NGUI 2.x's NGUIMath: the spring interpolation that the game's scrollers use.
using System;
using UnityEngine;

public static class NGUIMath
{
    // Fraction of the remaining distance covered in deltaTime by a spring of the given strength:
    // frame-rate independent, 0 for no time, nearing 1 for long times or strong springs.
    public static float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime <= 0f || strength <= 0f)
        {
            return 0f;
        }
        return 1f - (float)Math.Exp(-strength * deltaTime);
    }

    public static Vector2 SpringLerp(Vector2 from, Vector2 to, float strength, float deltaTime)
    {
        return from + (to - from) * SpringLerp(strength, deltaTime);
    }

    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        return from + (to - from) * SpringLerp(strength, deltaTime);
    }
}
