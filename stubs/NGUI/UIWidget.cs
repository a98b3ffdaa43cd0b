// Stand-in for NGUI 2.x's widgets (UIWidget, UILabel, UISprite, UISlicedSprite, UITiledSprite,
// UIFilledSprite, UITexture): nothing is drawn, each widget keeps the values set on it.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha
    {
        get
        {
            return color.a;
        }
        set
        {
            Color c = color;
            c.a = value;
            color = c;
        }
    }

    // The game calls this directly to refresh a widget; the engine also calls it every frame.
    public void Update()
    {
    }
}

public class UILabel : UIWidget
{
    public string text = "";

    UIFont mFont;

    // The font set on the label; a plain shared font when none was set (views need not carry one).
    public UIFont font
    {
        get
        {
            return mFont != null ? mFont : UIFont.Plain;
        }
        set
        {
            mFont = value;
        }
    }
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

// The size of a sliced or tiled sprite is its transform's localScale.
public class UISlicedSprite : UISprite
{
}

public class UITiledSprite : UISlicedSprite
{
}

public class UIFilledSprite : UISprite
{
    float mFillAmount = 1f;

    // 0..1, clamped.
    public float fillAmount
    {
        get
        {
            return mFillAmount;
        }
        set
        {
            mFillAmount = Mathf.Clamp01(value);
        }
    }
}

public class UITexture : UIWidget
{
}
