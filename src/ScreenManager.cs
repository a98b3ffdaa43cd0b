/*
 * Keeps a stack of UI screens in which the last entry of ActiveScreens is the top, and builds each
 * screen's GameObject from ScreenCatalog on first use, caching it in LoadedScreens. Init must run
 * first, because IntAddScreen refuses any name that Init did not register. AddScreen sends a
 * screen of another state through BeginStateChange. That shows the transition screen;
 * ClearScreensBehindTrans then removes the screens below it, adds the queued screens, swaps the
 * state objects and music, and removes the transition. Screens are layered on z, counting down
 * from MaxDepth, and input on covered screens is blocked by disabling box colliders under a
 * per-name lock count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenManager
{
    /// <summary>
    /// Holds every catalog screen name, with a null value until the screen is first set up;
    /// IntAddScreen and GetScreen reuse the cached object after that.
    /// </summary>
    private static Dictionary<string, GameObject> LoadedScreens = new Dictionary<string, GameObject>();
    /// <summary>
    /// Index 0 is the bottom screen and the last index is the top; DestoryScreen sets each
    /// remaining screen's z from its index.
    /// </summary>
    private static List<GameObject> ActiveScreens = new List<GameObject>();
    private static List<string> States = new List<string>();
    /// <summary>
    /// Stays empty until the first AddScreen of a screen whose state is not "All".
    /// </summary>
    public static string currentState = string.Empty;
    public static bool IsInit = false;
    /// <summary>
    /// When set while the state is MainMenu or LevelMenu, SongCheck plays the quest song once and
    /// then clears this flag.
    /// </summary>
    public static bool LevelTransition = false;

    /// <summary>
    /// The bottom screen sits at this z and each screen above it one lower; for example, the third
    /// screen sits at 13.
    /// </summary>
    private const int MaxDepth = 15;
    /// <summary>
    /// Counts the outstanding DisableButtonsOn calls per screen name; that screen's colliders are
    /// enabled again only when its entry is removed.
    /// </summary>
    private static Dictionary<string, int> LockCount = new Dictionary<string, int>();

    /// <summary>
    /// Set in Init from the screen named "Trans"; while it is null, state changes run with no
    /// transition screen.
    /// </summary>
    private static ScreenDefinition TransitionDef;
    public static UICamera MainUICamera;
    /// <summary>
    /// Created on first access; Unity's bool conversion also treats a destroyed instance as
    /// missing, so the song is created again.
    /// </summary>
    private static AudioInstance MainMenuSong
    {
        get
        {
            if (!_MainMenuSong)
            {
                _MainMenuSong = AudioLibrary.CreateAudio("MainMenuBG");
            }
            return _MainMenuSong;
        }
    }
    public static AudioInstance FreePlayViewSong
    {
        get
        {
            if (!_FreePlayViewSong)
            {
                _FreePlayViewSong = AudioLibrary.CreateAudio("FreePlayBG");
            }
            return _FreePlayViewSong;
        }
    } 
    public static AudioInstance QuestViewSong
    {
        get
        {
            if (!_QuestViewSong)
            {
                _QuestViewSong = AudioLibrary.CreateAudio("QuestBG");  
            }
            return _QuestViewSong;
        }
    }  

    public static AudioInstance Timer
    {
        get
        {
            if (!_Timer)
            {
                _Timer = AudioLibrary.CreateAudio("Timer");
            }
            return _Timer;
        }
    }

    public static AudioInstance ScoreMult
    {
        get
        {
            if (!_ScoreMult)
            {
                _ScoreMult = AudioLibrary.CreateAudio("ScoreMult");
            }
            return _ScoreMult;
        }
    }
    private static AudioInstance _MainMenuSong;
    private static AudioInstance _FreePlayViewSong;
    private static AudioInstance _QuestViewSong;
    private static AudioInstance _Timer;
    private static AudioInstance _ScoreMult;



    public static int ScreenCount { get { return ActiveScreens.Count; } }


    /// <summary>
    /// Returns null when no screen is active.
    /// </summary>
    public static GameObject TopScreen
    {
        get
        {
            if (ActiveScreens.Count == 0)
            {
                return null;
            }
            return ActiveScreens[ActiveScreens.Count - 1];
        }
    }
    public static string TopScreenName
    {
        get
        {
            return _TopScreenName;
        }
        private set
        {
            _TopScreenName = value;
        }
    }
    /// <summary>
    /// Starts as "Init" and becomes "Null" once the last active screen is destroyed.
    /// </summary>
    public static string _TopScreenName = "Init";

    /// <summary>
    /// Compares GameObject names, which SetUpScreen sets to the screen name.
    /// </summary>
    public static bool Contains(string name)
    {
        foreach (GameObject go in ActiveScreens)
        {
            if (go.name == name)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns at once on any call after the first; a name repeated in ScreenCatalog.Names makes
    /// Dictionary.Add throw.
    /// </summary>
    public static IEnumerator Init()
    {     

        if (IsInit)
        {
            yield break;
        }
        IsInit = true;
        foreach(string sname in ScreenCatalog.Names)
        {
           ScreenDefinition def = ScreenCatalog.GetScreenDefNoCache(sname);
            if (!States.Contains(def.StateName))
            {
                States.Add(def.StateName);
            }
            if (def.ScreenName == "Trans")
            {
                TransitionDef = def;
            }
            LoadedScreens.Add(def.ScreenName, null);
        }

        // Waits one frame, then creates four of the songs, keeps them across scene loads and stops
        // them; ScoreMult is not created here.
        yield return 0;

        UnityEngine.Object.DontDestroyOnLoad(MainMenuSong);
        MainMenuSong.Stop();
        UnityEngine.Object.DontDestroyOnLoad(FreePlayViewSong);
        FreePlayViewSong.Stop();
        UnityEngine.Object.DontDestroyOnLoad(QuestViewSong);
        QuestViewSong.Stop();
        UnityEngine.Object.DontDestroyOnLoad(Timer);
        Timer.Stop();
    }

    /// <summary>
    /// Works on the passed object itself, with no Instantiate. The UI camera is looked up under "UI
    /// Root (2D)" only the first time, and each UIAnchor is then pointed at that camera.
    /// </summary>
    public static GameObject SetUpScreen(string name, GameObject go)
    {
        UnityEngine.Object.DontDestroyOnLoad(go);
        go.name = name;
        go.AddComponent<ComponentSubscription>();

        if (!MainUICamera)
        {
            MainUICamera = GameObject.Find("UI Root (2D)").GetComponentInChildren<UICamera>();
        }
        UIAnchor[] anchors = go.GetComponentsInChildren<UIAnchor>();
        foreach(UIAnchor anchor in anchors)
        {
            anchor.uiCamera = MainUICamera.GetComponent<Camera>();          
        }      
        go.SetActive(true);
        LoadedScreens[name] = go;


        return go;
    }
    /// <summary>
    /// When Instant is set, a temporary pump object is created whose start runs LoadSongsAfter.
    /// </summary>
    public static void InstanceLoad(bool Instant)
    {
        ScreenCatalog.InitStates();
        if (Instant)
        {
            songPump = ScriptPumpObj.Create("TempPump");
            songPump.ONStart += () => { songPump.StartCoroutine(LoadSongsAfter()); };
        }
    }

    public static bool InitSongs = false;


    /// <summary>
    /// After half a second it allows music, applies SongCheck for the current state and destroys
    /// the temporary pump.
    /// </summary>
    private static IEnumerator LoadSongsAfter()
    {
     
        yield return new WaitForSeconds(0.5f);
        InitSongs = true;
        ScreenManager.SongCheck();


        UnityEngine.Object.Destroy(songPump.gameObject);
    }

    /// <summary>
    /// Works on the root of obj and does nothing, not even the callback, if that root is not
    /// active. A TransitionManager with RunTransition set animates the exit and receives the
    /// callback; otherwise the screen is destroyed at once and the callback gets null.
    /// </summary>
    public static void RemoveScreen(GameObject obj, Action<ScreenDefinition> Callback = null, bool RunTransition = true)
    {
        if (!ActiveScreens.Contains(obj.transform.root.gameObject))
        {
            return;
        }
        TransitionManager transition = obj.transform.root.gameObject.GetComponent<TransitionManager>();
        if (transition && RunTransition)
        {
            transition.AutoDestoryOnExit = true;
            transition.RunScreenAfterTransition = null;
            transition.CallBack = Callback;
            transition.BeginExit();
        }
        else
        {
            DestoryScreen(obj.transform.root.gameObject);
            if (Callback != null)
            {
                Callback(null);
            }
        }


    }

    /// <summary>
    /// Pops screens until name is on top. If name sits directly below the top, one BeginExit with
    /// the caller's callback is enough. For a stack A,B,C,D and target B, D exits with
    /// CascadeRemove, which then exits C and, with B on top, calls the caller's callback.
    /// </summary>
    public static void RemoveToScreenName(string name,Action<ScreenDefinition> Callback = null, bool RunTransition = true)
    {

        if (TopScreenName == name)
        {
            // The target is already on top: nothing is removed.
            if (Callback != null)
            {
                Callback(null);
            }
        }
        else if (ScreenManager.Contains(name))
        {
            if (ActiveScreens.Count > 1)
            {
                if (ActiveScreens[ScreenManager.ActiveScreens.Count - 2].name != name)
                {
                    // Stored in one static array, so a second cascade that starts before the first
                    // ends overwrites it.
                    CachedRemoveToScreenNameData = new object[] { name, Callback, RunTransition };

                    BeginExit(TopScreen, CascadeRemove, RunTransition);
                    return;
                }
            }

            BeginExit(TopScreen, Callback, RunTransition);

        }
        else
        {
            Console.Log("Unable to remove to screen " + name + " due to it not being present in the screen manager!");
            if (Callback != null)
            {
                Callback(null);
            }
        }
    }

    /// <summary>
    /// Layout is [target name, caller callback, RunTransition].
    /// </summary>
    private static object[] CachedRemoveToScreenNameData = new object[0];
    /// <summary>
    /// Runs after each exit finishes, reading TopScreenName as DestoryScreen updated it; it keeps
    /// exiting until the target is on top.
    /// </summary>
    private static void CascadeRemove(ScreenDefinition def)
    {
        if(TopScreenName != (string)CachedRemoveToScreenNameData[0])
        {
            BeginExit(TopScreen, CascadeRemove,(bool)CachedRemoveToScreenNameData[2]);
        }else
        {
            Action<ScreenDefinition> callback = (Action<ScreenDefinition>)CachedRemoveToScreenNameData[1];
            if(callback != null)
            {
                callback(def);
            }
            CachedRemoveToScreenNameData = new object[0];
        }
    }

    /// <summary>
    /// Unlike RemoveScreen, this does not check ActiveScreens; a null obj returns without calling
    /// the callback.
    /// </summary>
    public static void BeginExit(GameObject obj, Action<ScreenDefinition> Callback, bool RunTransition)
    {
        if (obj == null)
        {
            return;
        }
        
        TransitionManager transition = obj.transform.root.gameObject.GetComponent<TransitionManager>();
        if (transition && RunTransition)
        {
            transition.AutoDestoryOnExit = true;
            transition.RunScreenAfterTransition = null;
            transition.CallBack = Callback;
            transition.BeginExit();
        }
        else
        {
            DestoryScreen(obj.transform.root.gameObject);
           
            if (Callback != null)
            {
                Callback(null);
            }
        }
    }

    public static void AddScreen(string name, Action<ScreenDefinition> Callback = null)
    {
        AddScreen(name, new Dictionary<string,object>(), Callback);
    }

    /// <summary>
    /// A screen that is missing from the catalog or already active returns without calling the
    /// callback.
    /// </summary>
    public static void AddScreen(string name,IDictionary InitParams,Action<ScreenDefinition> Callback = null)
    {
        ScreenDefinition def = ScreenCatalog.GetScreenDef(name);

        if (def == null || def.ScreenObj == null)
        {
            Console.LogError("Screen \"" + name + "\" Does not exist in the catalog!");
            return;
        }

        Console.Log(def.ScreenName + ":" + Contains(name));

        if (Contains(name))
        {
            return;
        }

        // Blocks input on the current top; its lock count is released in DestoryScreen once the
        // screen above it goes away.
        DisableButtonsOn(ScreenManager.TopScreen);

        

        Console.LogWarning(def.StateName + ":" + def.ScreenName + ":" + currentState);

        // Screens of state "All" join any state and never cause a state change.
        if (def.StateName != "All")
        {
            // On the first state, the state object is shown and the music set before the screen is
            // added directly.
            if (currentState == string.Empty)
            {
                currentState = def.StateName;
                GameObject go = ScreenCatalog.GetStateObject(currentState);
                if (go)
                {
                    go.SetActive(true);
                }
                SongCheck();
                IntAddScreen(def, Callback,true, InitParams);

            }
            else if (currentState != def.StateName)
            {
                BeginStateChange(def,InitParams, Callback);
            }
            else
            {
                // While a state change is pending, same-state screens are queued so that they are
                // added after the old screens are cleared.
                if (IsInStateChange)
                {
                    ToAddAfterTrans.Add(def);
                    InitParamsAfterTrans.Add(InitParams);
                    ActionsAfterTrans.Add(Callback);
                }else
                {
                    IntAddScreen(def, Callback, true, InitParams);
                }
            }
        }
        else
        {
            if (IsInStateChange)
            {
                ToAddAfterTrans.Add(def);
                InitParamsAfterTrans.Add(InitParams);
                ActionsAfterTrans.Add(Callback);
            }
            else
            {
                IntAddScreen(def, Callback, true, InitParams);
            }
        }


    }

    /// <summary>
    /// The three lists are parallel: index i of each belongs to the same queued request.
    /// </summary>
    private static bool IsInStateChange = false;
    private static string NextState = string.Empty;
    private static List<ScreenDefinition> ToAddAfterTrans = new List<ScreenDefinition>();
    private static List<Action<ScreenDefinition>> ActionsAfterTrans = new List<Action<ScreenDefinition>>();
    private static List<IDictionary> InitParamsAfterTrans = new List<IDictionary>();


    /// <summary>
    /// A request that comes in during a change is only appended. Otherwise the queues restart with
    /// this request and the transition screen is added with ClearScreensBehindTrans as its
    /// callback; with no TransitionDef, the clear runs at once.
    /// </summary>
    private static void BeginStateChange(ScreenDefinition def, IDictionary InitParams, Action<ScreenDefinition> Callback = null)
    {

        if (IsInStateChange)
        {
            ToAddAfterTrans.Add(def);
            InitParamsAfterTrans.Add(InitParams);
            ActionsAfterTrans.Add(Callback);
            return;
        }

       
        NextState = def.StateName;
        ToAddAfterTrans.Clear(); 
        ToAddAfterTrans.Add(def);
        InitParamsAfterTrans.Clear();
        InitParamsAfterTrans.Add(InitParams);
        ActionsAfterTrans.Clear();
        ActionsAfterTrans.Add(Callback);
        IsInStateChange = true;
        if (TransitionDef != null)
        {
            ScreenManager.IntAddScreen(TransitionDef, ClearScreensBehindTrans,true,null,0);
        }else
        {
            ClearScreensBehindTrans(null);
        }

     

    }

    /// <summary>
    /// Order matters. Animations and the level load for the new state come first, then the screens
    /// below the top are removed, the queued screens are added, the state objects are switched, the
    /// music is updated and finally the transition is removed with its exit.
    /// </summary>
    private static void ClearScreensBehindTrans(ScreenDefinition def)
    {
        List<string> preload = new List<string>();
        preload.Add(NextState);



        if (NextState == "Game")
        {          
            // For example, FileToLoad "17" gives (16/16)+1 = 2, so "Ch2" is preloaded, while "1"
            // to "16" give "Ch1".
            preload.Add("Ch" + ((int.Parse(LevelParser.FileToLoad) - 1) / 16 + 1).ToString());

            if (LevelParser.IsTutorialLevel)
            {
                preload.Add("Tutorial");
            }

        }

        string[] tpreload = preload.ToArray();

        // The animation cache is swapped only when the preload set differs from what is cached.
        if (AnimationLoader.NeedToRecache(tpreload))
        {
            AnimationLoader.SwapState(tpreload);
        }

        if (NextState == "Game")
        {
            LevelParser.Load(LevelParser.FileToLoad);
        }      




        // Walks from just below the top down to index 0; removing index i shifts only the entries
        // above it, so lower indices stay valid and the top screen is kept.
        if (ScreenManager.ActiveScreens.Count > 1)
        {
            for (int i = ScreenManager.ActiveScreens.Count - 2; i >= 0; i--)
            {
                ScreenManager.RemoveScreen(ScreenManager.ActiveScreens[i], null, false);
            }
        }

        // Queued screens are added in the order they were requested.
        for (int i = 0; i < ToAddAfterTrans.Count; i++)
        {
            ScreenManager.IntAddScreen(ToAddAfterTrans[i], ActionsAfterTrans[i], false, InitParamsAfterTrans[i]);
        }

        // Cleared before the state switch, so AddScreen calls made from now on add screens
        // directly.
        IsInStateChange = false;

        // Hides the old state's object before currentState changes, then shows the new one's.
        GameObject go = ScreenCatalog.GetStateObject(currentState);
        if (go)
        {
            go.SetActive(false);
        }
        ScreenManager.currentState = ScreenManager.NextState;
        NextState = string.Empty;
        go = ScreenCatalog.GetStateObject(currentState);
        if (go)
        {
            go.SetActive(true);
        }

        ScreenManager.SongCheck();
        if (TransitionDef != null)
        {
            ScreenManager.RemoveScreen(ScreenManager.GetScreen(TransitionDef.ScreenName), null, true);
        }
    }
    public static void SongCheck()
    {
        Console.Log(InitSongs + ":" + currentState + ":" + LevelTransition);
        if (!InitSongs)
        {
            return;
        }
        if (currentState == "MainMenu" || currentState == "LevelMenu")
        {
            if (LevelTransition)
            {
                ScreenManager.QuestViewSong.Play();
                MainMenuSong.Stop();
                FreePlayViewSong.Stop();
                LevelTransition = false;
                return;
            }

            if (!ScreenManager.MainMenuSong.IsPlaying)
            {
                ScreenManager.MainMenuSong.Play();
            }
            FreePlayViewSong.Stop();
            QuestViewSong.Stop();
            Spawner.Clear(true);
        }else if(currentState == "Game")
        {
            if (Spawner.LoadedLevel == -1 || Spawner.LoadedLevel >= 1000)
        {
                FreePlayViewSong.Play();
                QuestViewSong.Stop();               
            } else
            {
                QuestViewSong.Play();

                FreePlayViewSong.Stop();
                
            }
            ScreenManager.MainMenuSong.Stop();
        }
        else
        {

            QuestViewSong.Stop();
            FreePlayViewSong.Stop();
            ScreenManager.MainMenuSong.Stop();
        }
    }

    /// <summary>
    /// Builds the screen if its object is missing, drops any stale lock so it can take input,
    /// places it on z, pushes it, runs its init once, then starts its enter transition. The
    /// callback runs only through a TransitionManager, so a screen without one never calls it.
    /// </summary>
    internal static void IntAddScreen(ScreenDefinition def, Action<ScreenDefinition> Callback, bool RunTransition, IDictionary args,int cdepth = -1)
    {
        if (!LoadedScreens.ContainsKey(def.ScreenName))
        {
            Debug.LogWarning("Call to unknown screen " + def.ScreenName);
            return;
        }
        GameObject go = LoadedScreens[def.ScreenName];
        if (!go)
        {
            if (!def.ScreenObj)
            {
                // Fetches the definition again when the one passed in has no screen object.
                def = ScreenCatalog.GetScreenDef(def.ScreenName);

            }
            go = SetUpScreen(def.ScreenName, def.ScreenObj);


        }
        if (LockCount.ContainsKey(def.ScreenName))
        {
            LockCount.Remove(def.ScreenName);
        }
        NGUITools.SetActive(go, true);

        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();

        foreach (UIWidget widget in widgets)
        {
            widget.Update();
        }

        // The transition screen always gets z 1. Any other screen goes one below the top, or one
        // below the screen under the transition; for example, a top at z 14 gives 13.
        float depth = MaxDepth;
        if (def == TransitionDef)
        {
            depth = 1f;

        }else if (TopScreen != null)
        {           

            // When the transition screen is on top, depth is taken from the screen beneath it so
            // the new screen stacks under the transition.
            if(TransitionDef != null && TopScreenName == TransitionDef.ScreenName)
            {
                if (ActiveScreens.Count == 1)
                {
                    depth = MaxDepth;
                }else
                {
                    depth = ActiveScreens[ActiveScreens.Count - 2].transform.position.z - 1f;
                }
            }else
            {
                depth = TopScreen.transform.position.z - 1f;
            }
        }

        // Copies the camera position and replaces only z.
        Vector3 pos = MainUICamera.GetComponent<Camera>().transform.position;
        pos.z = depth;

        go.transform.position = pos;

        // Re-adding an active screen neither duplicates it in the stack nor runs its init again.
        if (!ActiveScreens.Contains(go))
        {
            ActiveScreens.Add(go);
            go.GetComponent<ComponentSubscription>().RunInit(args);
            if (go == TopScreen)
            {
                EnableButtonsOn(go);
            }
            TopScreenName = go.name;
        }

        UIPanel[] panels = go.GetComponentsInChildren<UIPanel>();

        foreach(UIPanel panel in panels) 
        {
            panel.Refresh(1);
        }
        TransitionManager transition = go.GetComponent<TransitionManager>();
        if (!transition)
        {

            Console.LogWarning(def.ScreenName + " Has no transition attached to it!");
        }
        else
        {
            if(Callback != null)
            {
                transition.CallBack = Callback;
                transition.RunScreenAfterTransition = def;
            }
            // Only a closed transition is started, so a screen that is already entering is not
            // restarted.
            if (transition.State == TransitionState.Closed)
            {
                transition.BeginEnter();
            }
        }
    }

    /// <summary>
    /// Decrements the lock count for the given object's name and enables colliders only when no
    /// count remains. For example, two disables give a count of 2; the first enable leaves 1 and
    /// the second one enables.
    /// </summary>
    public static void EnableButtonsOn(GameObject gameObject, bool toRoot = true)
    {

        if (gameObject == null)
        {
            return;
        }
        string name = gameObject.name;
        if (LockCount.ContainsKey(name))
        {
            LockCount[name]--;
            if (LockCount[name] <= 0)
            {
                LockCount.Remove(name);
            }
        }
        if (!LockCount.ContainsKey(name))
        {
            if (toRoot)
            {
                gameObject = gameObject.transform.root.gameObject;
            }
            // The true argument includes colliders on inactive children.
            BoxCollider[] boxes = gameObject.GetComponentsInChildren<BoxCollider>(true);
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].enabled = true;

            }
        }
    }

    /// <summary>
    /// Only the first call for a name disables colliders; later calls only raise the count.
    /// </summary>
    public static void DisableButtonsOn(GameObject gameObject, bool toRoot = true)
    {
        if (gameObject == null)
        {
            return;
        }
        string name = gameObject.name;
        if (LockCount.ContainsKey(name))
        {
            LockCount[name]++;
        }
        else
        {
            LockCount.Add(name, 1);
            if (toRoot)
            {
                gameObject = gameObject.transform.root.gameObject;
            }
            BoxCollider[] boxes = gameObject.GetComponentsInChildren<BoxCollider>(true);
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].enabled = false;

            }
        }

    }

    /// <summary>
    /// Also marks its transition Closed, so the next IntAddScreen starts BeginEnter again.
    /// </summary>
    internal static void DestoryScreen(GameObject gameObject)
    {
        if (LockCount.ContainsKey(gameObject.name))
        {
            LockCount.Remove(gameObject.name);
        }
        gameObject.SetActive(false);

        TransitionManager transition;
        if (transition = gameObject.GetComponent<TransitionManager>())
        {
            transition.State = TransitionState.Closed;
            
        }

        
        if (gameObject == TopScreen)
        {
            ActiveScreens.Remove(gameObject);
            TopScreenName = TopScreen ? TopScreen.name : "Null";
        }
        else
        {
            ActiveScreens.Remove(gameObject);

        }
        // Releases the new top's lock count, which AddScreen took when this screen was added.
        EnableButtonsOn(TopScreen, true);

        // Renumbers z to MaxDepth minus the index; the transition screen keeps its own z.
        for (int i = 0; i < ActiveScreens.Count; i++)
        {
            if (TransitionDef == null || ActiveScreens[i].name != TransitionDef.ScreenName)
            {
                Vector3 pos = ActiveScreens[i].transform.position;
                pos.z = MaxDepth - i;
                ActiveScreens[i].transform.position = pos;
            }
        }
    }

    /// <summary>
    /// Builds a registered screen on demand; unknown names return null.
    /// </summary>
    internal static GameObject GetScreen(string name)
    {
        if (LoadedScreens.ContainsKey(name))
        {
            if (!LoadedScreens[name])
            {
                ScreenDefinition def = ScreenCatalog.GetScreenDef(name);
                SetUpScreen(def.ScreenName, def.ScreenObj);
            }

            return LoadedScreens[name];
        }
        return null;
    }

    internal static void DebugScreens()
    {
        foreach (GameObject go in ActiveScreens)
        {
            Console.Log(go.name);
        }
    }

    private static ScriptPumpObj songPump;
}
