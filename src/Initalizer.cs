using System.Collections;
using UnityEngine;

/// <summary>
/// The start, on the scene's first object. It builds the scene's root objects from the views in
/// Resources "Scene/" (each named after its file, as a scene holds them), runs every system's Init
/// in the order the code needs, then opens the first screen. It holds the scene objects that the
/// grid, tutorials and effects use.
/// </summary>
public class Initalizer : MonoBehaviour
{
    /// <summary>The main menu: the level menu screen shows its main-menu group over the map's first page.</summary>
    const string FirstScreen = "LevelMenu";

    /// <summary>The camera that shows the grid ("Game/Camera").</summary>
    public static Camera MainGameCamera;
    /// <summary>Runs the start-up coroutines of static classes.</summary>
    public static MonoBehaviour SplashInstance;
    /// <summary>The in-game pop-up ("Game/Toasty"), hidden until a grid event shows it.</summary>
    public static GameObject Toasty;
    /// <summary>The grid's backdrop ("Game/Grid"), scaled to the grid's size.</summary>
    public static GameObject GridObj;
    /// <summary>Kept at the grid's centre with the game camera ("Game/MovingGroup").</summary>
    public static GameObject MovingGroup;
    /// <summary>The zoom last set; effects shown on the grid are scaled by it.</summary>
    public static float LastZoom = 1f;

    /// <summary>The game camera's size at zoom 1, as its view sets it.</summary>
    static float BaseSize;

    LevelSelect Map;

    /// <summary>Builds the scene, as loading it would, before any Start.</summary>
    void Awake()
    {
        SplashInstance = this;
        DontDestroyOnLoad(gameObject);
        foreach (GameObject view in Resources.LoadAll<GameObject>("Scene"))
        {
            GameObject root = (GameObject)Instantiate(view);
            root.name = view.name;
            if (!Map)
            {
                Map = root.GetComponentInChildren<LevelSelect>(true);
            }
        }
        Transform game = GameObject.Find("Game").transform;
        MainGameCamera = game.Find("Camera").GetComponent<Camera>();
        MovingGroup = game.Find("MovingGroup").gameObject;
        GridObj = game.Find("Grid").gameObject;
        Toasty = game.Find("Toasty").gameObject;
        BaseSize = MainGameCamera.orthographicSize;
    }

    void Start()
    {
        StartCoroutine(Load());
    }

    /// <summary>The back key goes to the top screen; screens without OnBackButton ignore it.</summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && ScreenManager.TopScreen)
        {
            ScreenManager.TopScreen.SendMessage("OnBackButton", null, SendMessageOptions.DontRequireReceiver);
        }
    }

    IEnumerator Load()
    {
        // Saved values first: Defines reads through CloudAndPrefs.
        yield return StartCoroutine(CloudAndPrefs.Init());
        // The store before anything can buy; its listeners after it.
        yield return StartCoroutine(StoreDefinitions.Init());
        MB_Fisku.Init();
        MB_Playphone.Init();
        yield return StartCoroutine(MB_Analytics.Init());
        yield return StartCoroutine(InitialManifest.Init());
        // Pieces, sounds and effects, then the sprites of the first screen state.
        yield return StartCoroutine(Animv2Def.Init());
        yield return StartCoroutine(AudioCatelog.Init());
        yield return StartCoroutine(ParticleCatalog.Init());
        yield return StartCoroutine(AnimationLoader.Init());
        // Screens: the catalogue, then the stack and its songs, then the state objects are hidden
        // (they are found by name, so this runs while they are still active).
        yield return StartCoroutine(ScreenCatalog.Init());
        yield return StartCoroutine(ScreenManager.Init());
        ScreenManager.InstanceLoad(true);
        // The level map once progress is loaded; it hides its root again. Its view brings it.
        if (Map)
        {
            Map.Init();
        }
        Achievements.Init();
        yield return StartCoroutine(FreeStuff.Init());
        ScreenManager.AddScreen(FirstScreen);
        DailyReturns.CheckForReturn();
    }

    /// <summary>
    /// Zooms the game camera out by zoom (1 = its own size) and keeps it in LastZoom; anim names a
    /// clip of the camera to play for the change, none when empty.
    /// </summary>
    public static void SetZoom(int zoom, string anim)
    {
        LastZoom = zoom;
        MainGameCamera.orthographicSize = BaseSize * zoom;
        if (anim != string.Empty)
        {
            MainGameCamera.GetComponent<Animation>().Play(anim);
        }
    }
}
