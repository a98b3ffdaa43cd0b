/*
 * A level-select button that reads its level number from its GameObject name, registers itself in
 * a shared lookup on Awake, and shows locked or unlocked art based on the saved high score,
 * current level and chapter. ChangeButtonState toggles the lock visuals and the collider, then
 * calls UpdateAvatar to add or remove the current-level marker. UpdateStars reloads level info and
 * lights one star for each score threshold reached. Clicking opens the "Gizmos" screen with the
 * level name and an empty boost list, but only if LoadLevelInfo returns an empty error string.
 */
using UnityEngine;
using System.Collections;

public class LevelSelectButton : ScreenComponent
{
    private int level;
    private int Score;
    private int currentLevel;
    private int[] Scores;
    
    public Animation unlockAnim;
    public Animation lockAnim;
	
	private Vector2 tPos;
    private Vector3 lockedScale = new Vector3(0.75f,0.75f,0.75f);
	
	public UILabel Level;
    public UISprite Locked;
    public UISprite Unlocked;
    public UISprite Star1;
    public UISprite Star2;
    public UISprite Star3;
    public UISprite CurrentLevelSprite;
    
    public UISprite FB_Friend;
    
    private GameObject activeIcon;//current level indicator.
    
    public bool LevelSelectUnlocked = false;
    
    private int _chapter = -1;
    
    public bool IsUnlocked
    {
        get
        {
            // A positive saved high score or the LevelSelectUnlocked flag unlocks the button; this
            // gates Clicked separately from the art chosen by ChangeButtonState.
            return Defines.GetHighScore(level) > 0 || LevelSelectUnlocked;
        }
    }
    
    public int Chapter
    {
        get
        {
            // -1 means the chapter has not been looked up yet; the first read caches the
            // levelToChapter entry, so level must already be parsed in Awake.
            if (_chapter == -1)
            {
                _chapter = LevelSelect.levelToChapter[level];
            }
            return _chapter;
        }
    }
    
    public void Awake(){
        Level.text = name;
        // The GameObject name must be a plain integer such as "12", or int.Parse throws.
        level = int.Parse (name);
        unlockAnim = Unlocked.transform.parent.GetComponent<Animation> ();
        lockAnim = Locked.transform.parent.GetComponent<Animation> ();
        // The button registers under its name, the same string that Clicked passes on as the
        // level.
        LevelSelect.levelToButton.Add(name, GetComponent<LevelSelectButton>());
    }

    public void TurnOnLocked () {
        Locked.transform.parent.gameObject.SetActive(true);
        Unlocked.transform.parent.gameObject.SetActive(false);
        Locked.transform.parent.localScale = Vector3.one;
    }

    public override void Clicked ()  {
        // Taps are ignored while LevelSelectSwipe.buttonsLocked is set, even on unlocked levels.
        if (IsUnlocked && LevelSelectSwipe.buttonsLocked == false) {
            string error = LevelParser.LoadLevelInfo (name, false);
            if (error == string.Empty) {
                string screenName = "Gizmos";
                Hashtable screenParams = new Hashtable ();
                screenParams.Add ("Level", name);
                screenParams.Add("Boosts", new int[0]);
                ScreenManager.AddScreen (screenName, screenParams);
            } else {
                Debug.LogError (error);
            }
        }
    }
    
    public void ChangeButtonState() {
        // For example, level 5 with CurrentLevel 7, and chapter 1 with CurrentChapter 2, is shown
        // unlocked and clickable; level 8 stays locked with its collider off.
        if (level <= LevelSelect.CurrentLevel && Chapter <= Defines.CurrentChapter) {
            Unlocked.transform.parent.gameObject.SetActive (true);
            Locked.transform.parent.gameObject.SetActive (false);
            Star1.transform.parent.gameObject.SetActive (true);
            GetComponent<Collider> ().enabled = true;
        } else {
            Unlocked.transform.parent.gameObject.SetActive (false);
            Locked.transform.parent.gameObject.SetActive (true);
            if (Locked.transform.parent.localScale != Vector3.one) {
                Locked.transform.parent.localScale = Vector3.one;
            }
            Star1.transform.parent.gameObject.SetActive (false);
            GetComponent<Collider>().enabled = false;
        }
        UpdateAvatar();
    }
    
    public void UpdateAvatar()
    {
        UpdateFacebookAvatar();
        if (name == LevelSelect.CurrentLevelName) {
            if (CurrentLevelSprite.gameObject.activeSelf == false) {
                CurrentLevelSprite.gameObject.SetActive(true);
            }
            // Unity's object-to-bool conversion treats a destroyed marker as missing, so a new
            // particle is created.
            if(activeIcon == false){
                activeIcon = MuckBuddieParticles.GetParticle("CurrentLevel", Color.white, Vector3.zero, -1);
                // Parenting the marker to the button and zeroing its local position keeps it
                // centred on the button as the button moves.
                activeIcon.transform.parent = transform;
                activeIcon.transform.localPosition = Vector3.zero;
            }
        } else {
            if (CurrentLevelSprite.gameObject.activeSelf == true) {
                CurrentLevelSprite.gameObject.SetActive(false);
            }
            if(activeIcon != false){
                Destroy(activeIcon);
            }
        }
    }
    
    public void UpdateFacebookAvatar()
    {
    }
    
    public void UpdateStars() {
        Score = Defines.GetHighScore (level);
        LevelParser.LoadLevelInfo (name, true);
        if (LevelParser.Loaded_ScoreInfo (name) != null) {
            Scores = LevelParser.Loaded_ScoreInfo (name);
            int scoreCount = Scores.Length;
            // For example, with Scores {100,200,300} and Score 250, Star1 and Star2 light but
            // Star3 does not; the length checks guard arrays with fewer than three entries.
            Star1.gameObject.SetActive (scoreCount > 0 && Score >= Scores [0]);
            Star2.gameObject.SetActive (scoreCount > 1 && Score >= Scores [1]);
            Star3.gameObject.SetActive (scoreCount > 2 && Score >= Scores [2]);
        } else if (Star1) {
            Star1.gameObject.SetActive (false);
            Star2.gameObject.SetActive (false);
            Star3.gameObject.SetActive (false);
        }
    }
}
