/*
 * Drives a colour-swap screen. On focus it shows the spawner's upcoming block colour and picks a
 * random different allowed colour as NewBlockColor. It then enables only the colour buttons whose
 * GameObject name matches an allowed colour and dims the rest to half alpha. Allowed colours come
 * from LevelParser.Loaded_Allowed("Last") when that is not null, and from seven defaults
 * otherwise. OnUpdate queues the swap animations once each time the static UpdateNextBlock flag is
 * raised, and Start publishes the instance.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ColorScreen : ScreenComponent
{
    /// <summary>
    /// Static, so the chosen colour is shared with code outside this screen.
    /// </summary>
    public static BlockType NewBlockColor = default(BlockType);

    public Material BackFade;

    public GameObject[] Colors;

    public Transform MainColors;

    private float CachedcircleMag;

    public float CircleMag;

    public UISprite CurrentColor;

    public UISprite NextColor;

    private static ColorScreen _instance;

    public static ColorScreen Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Raised from outside; OnUpdate clears it after queuing the animations, so each raise plays
    /// them once.
    /// </summary>
    public static bool UpdateNextBlock;

    private void Start()
    {
        _instance = this;
    }

    public override void OnFocus(System.Collections.IDictionary args)
    {
        SetCurrentBlock();
        System.Collections.Generic.List<BlockType> allowed = new System.Collections.Generic.List<BlockType> { BlockType.Red, BlockType.Blue, BlockType.Green, BlockType.Yellow, BlockType.Cyan, BlockType.Pink, BlockType.Orange };
        if (LevelParser.Loaded_Allowed("Last") != null)
        {
            // Copied into a new list, so the Remove below does not alter the list the parser
            // returned.
            allowed = new System.Collections.Generic.List<BlockType>(LevelParser.Loaded_Allowed("Last"));
        }
        // Removing the current colour makes the random pick differ from it, and also leaves that
        // colour's button disabled below.
        if (allowed.Contains(Spawner.Instance.NextCurrent.Type))
        {
            allowed.Remove(Spawner.Instance.NextCurrent.Type);
        }
        // With no other colour allowed, the proposed colour stays the current one.
        NewBlockColor = allowed.Count > 0 ? allowed[Random.Range(0, allowed.Count)] : Spawner.Instance.NextCurrent.Type;
        SetNewBlock();
        // Enum names such as BlockType.Red become "Red", so each colour button's GameObject must
        // be named exactly after its BlockType.
        System.Collections.Generic.List<string> allowedNames = new System.Collections.Generic.List<string>();
        for (int i = 0; i < allowed.Count; i++)
        {
            allowedNames.Add(allowed[i].ToString());
        }
        for (int j = 0; j < Colors.Length; j++)
        {
            if (allowedNames.Contains(Colors[j].name))
            {
                Colors[j].GetComponentInChildren<Button_ColorSelection>().IsEnabled = true;
                SetAlpha(Colors[j], 1f);
            }
            else
            {
                Colors[j].GetComponentInChildren<Button_ColorSelection>().IsEnabled = false;
                SetAlpha(Colors[j], 0.5f);
            }
        }
    }

    /// <summary>
    /// Reused buffer; each SetAlpha call replaces it with the sprites of one button.
    /// </summary>
    UISprite[] sprites;

    private void SetAlpha(GameObject go, float alpha)
    {
        sprites = go.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].alpha = alpha;
        }
    }

    /// <summary>
    /// Types outside these seven cases leave the sprite unchanged.
    /// </summary>
    public void SetNewBlock()
    {
        switch (NewBlockColor)
        {
            case BlockType.Blue: NextColor.spriteName = "JW_Blue"; break;
            case BlockType.Red: NextColor.spriteName = "JW_Red"; break;
            case BlockType.Green: NextColor.spriteName = "JW_Green"; break;
            case BlockType.Orange: NextColor.spriteName = "JW_Orange"; break;
            case BlockType.Pink: NextColor.spriteName = "JW_Pink"; break;
            case BlockType.Cyan: NextColor.spriteName = "JW_Cyan"; break;
            case BlockType.Yellow: NextColor.spriteName = "JW_Yellow"; break;
        }
    }

    private void SetCurrentBlock()
    {
        switch (Spawner.Instance.NextCurrent.Type)
        {
            case BlockType.Blue: CurrentColor.spriteName = "JW_Blue"; break;
            case BlockType.Red: CurrentColor.spriteName = "JW_Red"; break;
            case BlockType.Green: CurrentColor.spriteName = "JW_Green"; break;
            case BlockType.Orange: CurrentColor.spriteName = "JW_Orange"; break;
            case BlockType.Pink: CurrentColor.spriteName = "JW_Pink"; break;
            case BlockType.Cyan: CurrentColor.spriteName = "JW_Cyan"; break;
            case BlockType.Yellow: CurrentColor.spriteName = "JW_Yellow"; break;
        }
    }

    public override void OnUpdate()
    {
        if (UpdateNextBlock)
        {
            // Both are queued, so ColorSwap plays after any running animation and Become follows
            // it.
            NextColor.transform.parent.GetComponent<Animation>().PlayQueued("ColorSwap");
            NextColor.transform.parent.GetComponent<Animation>().PlayQueued("Become");
            UpdateNextBlock = false;
        }
    }
}
