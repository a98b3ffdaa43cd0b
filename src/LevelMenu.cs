using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;






#pragma warning disable CS0618 // Type or member is obsolete

/// <summary>
/// Screen for the chapter level select and its hud. Static state here is shared with LevelSelect
/// and Button_HideLS, which read and set the fade flags.
/// </summary>
public class LevelMenu : ScreenComponent
{
    /// <summary>
    /// Filled once per Awake with one dot per chapter. Being static, it keeps growing if the screen
    /// is created again.
    /// </summary>
    public static List<PageDot> pagination = new List<PageDot>();
    
    public GameObject MainMenuGroup;
    public GameObject LevelSelectGroupNoHideLS;
    public GameObject EnergyPlus;
    public bool SpawnInbox = true;
    public static Dictionary<int, string> ChapterToTitle = new Dictionary<int, string>{
        {0, string.Empty},
        {1, "jiggle jam"},
        {2, "marshmallow\nfields"},
        {3, "all jammed up"},
        {4, "the dreaded\ns'morasaurus"},
        {5, "out of the\nfrying pan..."},
        {6, "gooey\ndouble trouble"},
        {7, string.Empty}
    };
    private int ImmediateGizmo = -1;

    public float spacing = 20;

    private bool countEven = true;
    public float dotHeight = 50;
    public GameObject paginationHolder;
    public ParticleSystem DailyChallengteSpark;
    public GameObject MailCounter;

    #region LoadMenus
    public static bool rateMe = false;
    System.DateTime LastInboxTime;
    #endregion

    #region CachedItems
    private static UIPanel panel;
    #endregion
    #region Pagination
    private int count;
    private float median;
    #endregion

    #region Facebook
    private bool loginReset;



    private bool buttonsDisabled = false;
    #endregion

    private bool progressLevels = false;

    #region Grab Instance of LevelMenu
    private static LevelMenu _instance;
    public static LevelMenu Instance
    {
        get
        {
            return _instance;
        }
    }
    #endregion


    private bool FirstFocusSeen = false;
    private bool waitOne = false;
    private static bool ShownAd = false;
    #region Override Functions
    void Awake()
    {
        _instance = this;
        // Runs in Awake, so LevelSelect.chapterToPosition must already be filled by then or no
        // dots are made.
        SetupPagination();
    }
    void FacebookStateChange(bool l)
    {
        loginReset = true;
    }

    

    public static bool OnMenu = true;

    public override void OnFocus(IDictionary args)
    {
        if(DailyChallengteSpark)
            DailyChallengteSpark.gameObject.SetActive(Defines.IsFreePlayUnlocked && DailyChallengeMAnager.AllowDailyChallenge() && !OnMenu);
        progressLevels = true;
        ImmediateGizmo = -1;
        // "GoToNext" holds the level just finished. The next level's Gizmos screen opens on the
        // following update.
        if (args.Contains("GoToNext"))
        {
            // Example: GoToNext 4 opens level 5. A value of -1 or less leaves ImmediateGizmo at 0
            // or below, so nothing opens.
            ImmediateGizmo = (int)args["GoToNext"] + 1;
            Console.Log(ImmediateGizmo);
        }
        if (Spawner.LoadedLevel >= 1000)
        {
            ScreenManager.AddScreen("Gate");
        }

        // The first focus never sets up an ad. Later focuses set one up unless a level transition
        // is running or "IgnoreAd" is passed.
        if (!FirstFocusSeen)
        {
            FirstFocusSeen = true;
        }
        else
        {
            ShownAd = false;
            //We want to show ads if not doing a level transition and not ignoring ads
            if (!ScreenManager.LevelTransition && !args.Contains("IgnoreAd"))
            {
                ShownAd = true;
            }
        }
    }

    #region Time Show ("Hide Hud")

    public static float time = 0f; //this is used for the opening / closing of LS
    public static float fadeTimer = 0f; // this is used for checking if the LS should be faded
    private float timer = 0f; //this is used for the opening/closing of LS after exiting out of a level
    private float TimeToFade = 0.25f; //time for opening/closing of LS to make it smooth
    private float TimeToStayFaded = 5f; //time for LS to stay faded
    public static bool turnOff = false; //turn animation off
    private bool turnOn = false;
    private bool resetFade = false;
    #endregion

    //These are all the hud items in the level menu. When Level Select comes in from behind it we change the state of these
    //items to hide and unhide them
    public RunAnimationOnBool[] hudItems = new RunAnimationOnBool[0];
    public static bool mainMenuReset = false;
    public static bool active = false;
    private bool prevBool = true;
    public static bool alphaOff = false;
    private bool updateLevelMenu = true;
    private bool firstLoad = true;
    bool check = true;

    public override void OnUpdate()
    {


        

        // Deferred to the update so LevelSelect reacts once per focus and not during the focus
        // call.
        if (progressLevels)
        {
            progressLevels = false;
            LevelSelect.Instance.ProgressLevel();
        }
        if (loginReset)
        {
            Console.Log("Login Reset");
            foreach (string s in LevelSelect.levelToButton.Keys)
            {
                LevelSelect.levelToButton[s].UpdateFacebookAvatar();
            }
            loginReset = false;
        }
        // Zero is also skipped, because only positive level numbers open the Gizmos screen.
        if (ImmediateGizmo > 0)
        {
            string level = ImmediateGizmo.ToString();
            LevelParser.LoadLevelInfo(level);
            string screen = "Gizmos";
            IDictionary args = new Hashtable();
            args.Add("Level", level);
            args.Add("Boosts", new int[] { });
            ScreenManager.AddScreen(screen,args);
            ImmediateGizmo = -1;
        }
        if (rateMe && MB_Etc.ShowRateMe)
        {
            rateMe = false;
            MB_Etc.AskForReview();
        }

      
        if(ScreenManager.TopScreen == ScreenManager.GetScreen("LevelMenu"))
                {
                    // When no ad was shown, the first frame that finds the level select idle
                    // returns early. This skips the fade and hud logic for that one frame.
                    if (!ShownAd && !LevelSelect.Instance.GetComponent<Animation>().isPlaying)
                    {
                        ShownAd = true;
                        if (!waitOne)
                        {
                            waitOne = true;
                            return;
                        }
                    }
                    else
                    {
                        waitOne = false;
                    }
                    
                    
                }
                else
                {
                    waitOne = false;
                    
                }
                
        // Only runs after HideHud changes prevBool. True hides the hud items and false shows them
        // again.
        if (updateLevelMenu)
        {
            updateLevelMenu = false;
            if (prevBool)
            {
                foreach (RunAnimationOnBool rA in hudItems)
                {
                    if (rA && rA.IsEnabled)
                    {
                        rA.IsEnabled = false;
                    }
                }
            }
            else
            {
                foreach (RunAnimationOnBool rA in hudItems)
                {
                    if (rA && !rA.IsEnabled)
                    {
                        rA.IsEnabled = true;
                    }
                }
            }
        }

        #region LSToMainMenuUINav
        // Both timers stop just past TimeToFade, so they never grow without limit.
        if (LevelMenu.time <= TimeToFade)  //sets max cap of time when the menu will still slide in/out 
        {
            LevelMenu.time += Time.deltaTime; //timer for when LS will come in from behind the screen
        }

        if (timer <= TimeToFade) //menu does not slide out in time so we just need a seperate timer for when the menu exits
        {
            timer += Time.deltaTime; //timer for when LS will come in from behind the screen
        }

        if (LevelMenu.fadeTimer <= TimeToStayFaded && LevelSelect.Instance.chapterFaded && !LevelSelect.unhideLS)
        {
            LevelMenu.fadeTimer += Time.deltaTime; //timer for when LS will stay in the faded state. 
        }

        // After 5 s faded while the level select is still hidden, the chapters fade back in once.
        // resetFade blocks a repeat until turnOn clears it.
        if (LevelMenu.fadeTimer >= TimeToStayFaded && !LevelSelect.unhideLS && LevelSelect.Instance.chapterFaded && !resetFade)
        {
            resetFade = true;
            timer = 0f;
            turnOn = true;
        }

        // Pinning fadeTimer at 5 stops the fade-back timer from firing again after the main menu
        // brings the level select back.
        if (LevelSelect.unhideLS && LevelSelect.Instance.chapterFaded && mainMenuReset)
        {
            mainMenuReset = false;
            timer = 0f;
            turnOn = true;
            LevelMenu.fadeTimer = 5f;
        }

        // alphaOff picks the direction: true plays ChapterOut on every chapter and marks them
        // faded.
        if (LevelMenu.turnOff) //turns off the animations for LS when we need to hide the menu (like going in and out of a level)
        {
            LevelMenu.turnOff = false;
            foreach (int i in LevelSelect.chapterToAnimation.Keys)
            {
                SetState(!LevelMenu.alphaOff, i);
            }
            if (LevelMenu.alphaOff)
            {
                LevelSelect.Instance.chapterFaded = true;
            }
            else
            {
                LevelSelect.Instance.chapterFaded = false;
            }
        }

        if (turnOn) //used for when we want to play the showing animation of LS
        {
            turnOn = false;
            foreach (int i in LevelSelect.chapterToAnimation.Keys)
            {
                SetState(true, i);
            }
            LevelSelect.Instance.chapterFaded = false;
            resetFade = false;
            LevelMenu.active = false;
        }
        #endregion
        
        //Disable/Enable energy plus depending on if the energy is full or not.
        if (EnergyPlus)
        {
            // Five is the energy cap, so the plus button shows only while energy is below it.
            EnergyPlus.SetActive(Defines.Energy < 5);
        }
    }

    /// <summary>
    /// Also toggles the level select buttons and the hide button's rotation to match the chapter
    /// animation.
    /// </summary>
    private void SetState(bool show, int chapter)
    {
        SetLSButtonState(show);
        if (show)
        {
            LevelSelect.chapterToAnimation[chapter].Play("ChapterIn");
            Button_HideLS.RotateButton(false);
        }
        else
        {
            LevelSelect.chapterToAnimation[chapter].Play("ChapterOut");
            Button_HideLS.RotateButton(true);
        }
    }

    public void SetLSButtonState(bool enable)
    {
        // Buttons are only toggled while this screen is on top, so pop-ups above it keep their own
        // button state.
        if (ScreenManager.TopScreenName == gameObject.name)
        {
            if (!enable)
            {
                ScreenManager.DisableButtonsOn(LevelSelectGroupNoHideLS, false);
            }
            else
            {
                ScreenManager.EnableButtonsOn(LevelSelectGroupNoHideLS, false);
            }
        }
    }
    #endregion

    #region Pagination
    /// <summary>
    /// Centers the dots around x = 0. Example: with spacing 20 and 4 chapters the median is 2,
    /// giving x = -30, -10, 10, 30.
    /// </summary>
    private void SetupPagination()
    {
        float halfspacing = spacing / 2f;
        count = LevelSelect.chapterToPosition.Count;
        if (count % 2 == 0)
        {
            countEven = true;
            median = count / 2;
        }
        else
        {
            countEven = false;
            // Odd counts use a fractional median, so no index equals it. Example: 3 chapters gives
            // median 2 (integer division plus 0.5) and x = -30, -10, 10.
            median = count / 2 + 0.5f;
        }
        for (int i = 0; i < LevelSelect.chapterToPosition.Count; i++)
        {
            GameObject pageDot = GameObject.Instantiate(Resources.Load("Defaults/LevelSelectPrefabs/pageDot")) as GameObject;
            pageDot.name = i.ToString();
            pageDot.transform.parent = paginationHolder.transform;
            pageDot.transform.localPosition = Vector3.zero;
            pageDot.transform.localScale = new Vector3(1, 1, 1);
            
            if (i < median && i < count)
            {
                pageDot.transform.localPosition = new Vector3((-(median - i) * spacing)+halfspacing, dotHeight);
            }
            else if (i == median)
            {
                if (countEven)
                {
                    pageDot.transform.localPosition = new Vector3(spacing-halfspacing, dotHeight);
                }
                else
                {
                    pageDot.transform.localPosition = new Vector3(0, dotHeight);
                }
            }
            else if (i < count)
            {
                pageDot.transform.localPosition = new Vector3(((i-(median-1))*spacing-halfspacing), dotHeight);
            }
            pagination.Add(pageDot.GetComponent<PageDot>());
        }
    }


    #endregion

    /// <summary>
    /// onMenu means the menu is up. Switching it toggles the hud items and asks the level select to
    /// slide back in.
    /// </summary>
    public void HideHud(bool onMenu, bool mainmenu)
    {
        MainMenuGroup.SetActive(mainmenu);
        if (DailyChallengteSpark)
            DailyChallengteSpark.gameObject.SetActive(Defines.IsFreePlayUnlocked && DailyChallengeMAnager.AllowDailyChallenge() && !onMenu);
        OnMenu = onMenu;
        if (prevBool != onMenu)
        {
            prevBool = onMenu;
            updateLevelMenu = true;
        }
        if (onMenu)
        {
            if (!LevelSelect.unhideLS)
            {
                LevelSelect.unhideLS = true;
                LevelMenu.mainMenuReset = true;
            }
        }
        else
        {
            if (LevelSelect.unhideLS)
            {
                LevelSelect.unhideLS = false;
                LevelMenu.mainMenuReset = false;
            }
        }
    }
}
