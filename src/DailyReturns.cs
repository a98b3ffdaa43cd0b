/*
 * Shows a gift screen on the first run of a new day. CheckForReturn compares the saved day of year
 * with today and pushes the DailyReturn screen. OnFocus rolls the gift in advance, OnUpdate cycles
 * random reward icons until ShowGift reveals and unlocks the gift, and Clicked plays the jump
 * animation once per showing.
 */
using System;
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

public class DailyReturns : ScreenComponent {
    private bool waitingTap = false;
    public float TimeStant = .1f;
    private bool Shown = false;
    public Animation Watt;
    public string JumpAnim;
    public string IdleAnim;
    public string AfterIdle;
    public Transform IconPos;
    private float Timer;
    private GameObject Icon;
    public int Gift;
    /// <summary>
    /// Limits CheckForReturn to a single check per process run.
    /// </summary>
    private static bool checkedForReturn = false;
    /// <summary>
    /// The same reward ids the gift roll can pick, used for the spinning icons.
    /// </summary>
    private int[] Possibles = new int[] { 1, 14, 15, 13, 11, 7, 2 };
    private int last;
    public static void CheckForReturn()
    {
        if (checkedForReturn)
            return;

        checkedForReturn = true;

        int lastDay = PlayerPrefs.GetInt("DR_DOY", -1);
        // On the very first run, today's day is saved and no gift is shown.
        if(lastDay == -1)
        {
            lastDay = DateTime.Now.DayOfYear;
            PlayerPrefs.SetInt("DR_DOY", lastDay);
            PlayerPrefs.Save();
        }
        if (lastDay != DateTime.Now.DayOfYear)
        {
            // While high score 5 is 0, no gift appears and the saved day is left alone, so the
            // check repeats on later runs.
            if(Defines.GetHighScore(5) == 0)
            {
                return;
            }
            PlayerPrefs.SetInt("DR_DOY", DateTime.Now.DayOfYear);
            PlayerPrefs.Save();
            ScreenManager.AddScreen("DailyReturn");
        }
    }

    public override void OnFocus(System.Collections.IDictionary args)
    {
        waitingTap = false;
        Shown = false;
        // Random.Range with int arguments returns 0 to 99. That gives a 20% chance each for gifts
        // 1, 14 and 15, 15% each for 13 and 11, and 5% each for 7 and 2.
        float roll = Random.Range(0, 100);
        if (roll < 20)
        {
            Gift = 1;
        }
        else if (roll < 40)
        {
            Gift = 14;
        }
        else if (roll < 60)
        {
            Gift = 15;
        }
        else if (roll < 75)
        {
            Gift = 13;
        }
        else if (roll < 90)
        {
            Gift = 11;
        }
        else if(roll < 95)
        {
            Gift = 7;
        }
        else
        {
            Gift = 2;
        }
        StoreDefinitions.ProductType product = (StoreDefinitions.ProductType)Store.GetObject(Gift + 50).GameEnumType;
        
        bool notYetUnlocked = false;
        // ForkZapper counts as locked until the persistent FreePlayPlay value reaches 3.
        if (product == StoreDefinitions.ProductType.ForkZapper && MB_Analytics.LookAndGetPersistant("FreePlayPlay") < 3)
        {
            notYetUnlocked = true;
        }
        else if (VisualStuff.ReverseUnlock.ContainsKey(product) && Defines.GetHighScore(VisualStuff.ReverseUnlock[product])== 0)
        {
            notYetUnlocked = true;
        }
        // A gift that is still locked is replaced by 1 when the ColorSwap entry has a high score,
        // and by 15 otherwise.
        if (notYetUnlocked)
        {
            if(Defines.GetHighScore(VisualStuff.ReverseUnlock[StoreDefinitions.ProductType.ColorSwap]) > 0)
            {
                Gift = 1;
            }
            else
            {
                Gift = 15;
            }
        }
        SwapIcon(GetRandom());
        Watt.Stop();
        Watt.Play(IdleAnim);
        base.OnFocus(args);
    }

    /// <summary>
    /// Destroys the previous icon before creating the next one, so only one icon sits under
    /// IconPos.
    /// </summary>
    private void SwapIcon(int Name)
    {
        if (Icon)
        {
            Destroy(Icon);
        }
        Icon = ButtonCatalog.Get(IconPos, DailyChallengeMAnager.GetButtonNameForReward(Name));

    }

    /// <summary>
    /// Unlocks store item Gift + 50 on every call, using the same +50 offset as
    /// DailyChallengeMAnager.
    /// </summary>
    public void ShowGift()
    {
        Shown = true;
        SwapIcon(Gift);
        Store.UnlockForFree(Gift + 50);
    }

    public override void OnUpdate()
    {
        // The D key shows the gift again, in debug builds only.
        if (Defines.DebugBuild && Input.GetKeyDown(KeyCode.D))
        {
            ShowGift();
        }
        Timer += Time.deltaTime;
        if (!Shown && Timer > TimeStant)
        {
            // Subtracting instead of zeroing keeps the leftover time, so icons change about every
            // TimeStant seconds even when frames are uneven.
            Timer -= TimeStant;
            SwapIcon(GetRandom());
        }
        base.OnUpdate();
    }

    private int GetRandom()
    {
        int index = Random.Range(0, Possibles.Length);
        // Rerolls until the index differs from the previous one, so two icons in a row are never
        // the same; last starts at 0, so the first pick skips index 0.
        while (index == last)
        {
            index = Random.Range(0, Possibles.Length);
        }
        last = index;
        return Possibles[index];
    }

    public override void Clicked()
    {
        if (!waitingTap)
        {
            // Blocks further taps until OnFocus resets the flag.
            waitingTap = true;
            AudioLibrary.CreateAudio("DailyReturnClick");
            Watt.Stop();
            Watt.Play(JumpAnim);
            Watt.PlayQueued(AfterIdle);
            base.Clicked();
        }
    }
}
