/*
 * Lock screen for one chapter, registered in LevelSelect.chapterToLockScreen under a number parsed
 * from its object name. Its visibility follows Gated, which always returns false, so Start and
 * every cloud sync deactivate the object. Update applies sync requests, enables the paywall
 * button's collider only under the gate condition, and finishes HideScreenWithAnim.
 */
using UnityEngine;
using Gridv2;
public class ChapterLockScreen : MonoBehaviour
{     
    public UISlicedSprite background;
    public GameObject paywallButton;
    public int chapter;

    bool asyncMove;
    bool hideLockScreen;

    public bool Gated
    {
        get
        {
            return false;
        }
    }

    void Start()
    {
        string number = name.Replace("LockScreen", string.Empty);        
        // For example, "LockScreen3" gives chapter 3; a remainder that is not a number makes
        // int.Parse throw.
        chapter = int.Parse(number);

        CloudAndPrefs.OnSync += SyncLockScreens;

        SetActiveLockScreens();
        // Dictionary Add throws if two lock screens parse to the same chapter number.
        LevelSelect.chapterToLockScreen.Add(chapter, this);
    }
    void OnDestroy()
    {
        CloudAndPrefs.OnSync -= SyncLockScreens;
    }
    void SetActiveLockScreens()
    {
        this.gameObject.SetActive(Gated);
        
    }
    void SyncLockScreens()
    {
        // The sync handler only raises a flag, and the next Update applies the state.
        asyncMove = true;
    }
    public void HideScreenWithAnim(int i)
    {        
        GetComponent<Animation>().Play("BeGoneUI");
        // The particle is placed at the x of the next chapter's position (i+1) and lives 2
        // seconds, about as long as the hide animation is waited on.
        TimedObject.Create(2.0f, MuckBuddieParticles.GetParticle("DCInGame", Color.white, new Vector3(LevelSelect.chapterToPosition[i+1].x, -35.0f, -0.1f), 2));        
        hideLockScreen = true;
    }

    void Update()
    {
        if (asyncMove)
        {
            asyncMove = false;
            SetActiveLockScreens();
        }
        // The collider is enabled only when the previous level is a gate level, the current level
        // belongs to this chapter, and the level-select buttons are not locked.
        if (LevelSelect.levelToGate.Contains(LevelSelect.PreviousLevel) && LevelSelect.levelToChapter[LevelSelect.CurrentLevel] == chapter && !LevelSelectSwipe.buttonsLocked)
        {
            if (paywallButton.GetComponent<Collider>().enabled == false)
            {
                paywallButton.GetComponent<Collider>().enabled = true;
            }
            
        }
        else
        {
            if (paywallButton.GetComponent<Collider>().enabled == true)
                paywallButton.GetComponent<Collider>().enabled = false;
        }
        // Deactivation waits until BeGoneUI finishes, so the animation is not cut off.
        if (hideLockScreen && !GetComponent<Animation>().isPlaying)
        {
            hideLockScreen = false;
            this.gameObject.SetActive(false);
        }
    }
}
