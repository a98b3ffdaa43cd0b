// Stand-in for NGUI 2.x's UIPanel: nothing is drawn; the panel keeps its alpha, and Refresh (a call
// the game makes that stock NGUI lacks) leaves its widgets' values as they are.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    float mAlpha = 1f;

    // 0..1, clamped. Widgets keep their own colours (nothing is drawn).
    public float alpha
    {
        get
        {
            return mAlpha;
        }
        set
        {
            mAlpha = Mathf.Clamp01(value);
        }
    }

    public void Refresh(int frames)
    {
    }
}
