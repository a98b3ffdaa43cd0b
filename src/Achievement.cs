/*
 * Tracks one achievement's progress against an ordered list of stage thresholds and turns that
 * progress into a stage index. CurrentStage counts the thresholds that progress has passed, and
 * caches the result until progress changes. AddValue raises progress but holds it at the next
 * threshold. Collect pays any store reward and moves progress one past that threshold, so the
 * stage advances. LoadPassives then applies the bonuses of every passed stage.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// Reads one counter out of the grid variables; each achievement stores one of these as GetCount.
/// </summary>
public delegate int GetAchieveValue(Gridv2.GridInstanceVars vars);
public class Achievement
{
    public int id;

    public List<AchievementStage> Stages = new List<AchievementStage>();

    public string SpriteName;

    public int currentProgress;

    public GetAchieveValue GetCount;

    public string AnimationName = string.Empty;

    public string Description = string.Empty;




    /// <summary>
    /// Starts at -1 so the first read of CurrentStage rebuilds cachedStage from the starting
    /// progress.
    /// </summary>
    private int cachedProgress = -1;
    private  int cachedStage = 0;
    public AchievementStage NextStage
    {
        get
        {
            // Once the achievement is complete, CurrentStage is 3, so index 2 (the final stage) is
            // returned instead of an index past the list.
            if (IsComplete)
            {
                return Stages[CurrentStage-1];
            }
            else
            {
                return Stages[CurrentStage];
            }
        }
    }

    public bool IsComplete
    {
        get
        {
            return CurrentStage == 3;
        }
    }

    public bool ReadyToCollect
    {
        get
        {
            return  CurrentStage<3 && currentProgress == Stages[CurrentStage].threshHold;
        }
    }

    public int CurrentStage
    {
        get
        {
            if (cachedProgress != currentProgress)
            {
                cachedStage = 0;
                for (int i = 0; i < Stages.Count; ++i)
                {
                    // A threshold equal to progress does not count as passed. With thresholds 500,
                    // 1000 and 5000, progress 500 is stage 0 and progress 501 is stage 1.
                    if (Stages[i].threshHold >= currentProgress)
                    {
                        break;
                    }

                    ++cachedStage;
                }
                cachedProgress = currentProgress;
            }
            return cachedStage;
        }
    }

    public bool AddValue(int toadd)
    {
        // Returns early once the last stage is collected; there is no threshold left to reach.
        if (CurrentStage == Stages.Count)
        {
            return false;
        }

        int prevStage = CurrentStage;
        currentProgress += toadd;
        // Adding exactly up to a threshold keeps the same stage, so this returns false. Only
        // overshooting changes the stage and returns true, even when progress was already parked
        // at the threshold.
        bool newCompletion = CurrentStage != prevStage;

        // Progress is clamped back to the threshold just crossed so a large add cannot skip its
        // collection; e.g. 0 + 600 stops at 500.
        if (CurrentStage != prevStage)
        {
            currentProgress = Stages[prevStage].threshHold;
        }
        return newCompletion;
    }

    public void LoadPassives(ref Gridv2.GridInstanceVars vars)
    {
        
        // Walks the passed stages from the highest down, so when two stages write the same field,
        // the lower stage's bonus is applied last.
        for (int i = CurrentStage; i > 0; --i)
        {
            if (Stages[i-1].PassiveBonus != null)
            {
                Stages[i-1].PassiveBonus(ref vars);
            }
        }
    }

    public bool Collect()
    {
        if (currentProgress != Stages[CurrentStage].threshHold)
        {
            Console.LogError("Trying to collect an achievement when not at threshold!!");
            Console.LogError(id + ":" + currentProgress + ":" + CurrentStage + ":" + Stages[CurrentStage].threshHold);
            return false;
        }

        bool success = true;
        if (Stages[CurrentStage].CollectBonusItemIndex != -1)
        {
            success = Store.UnlockForFree(Stages[CurrentStage].CollectBonusItemIndex);
        }

        // A failure leaves progress at the threshold, so collection can be tried again. Success
        // moves progress one past, which CurrentStage counts as the stage being passed.
        if (!success)
        {
            Console.LogError("Unable to reward with store item : " + Stages[CurrentStage].CollectBonusItemIndex + " for achievement id :" + id);
            return false;
        }

        currentProgress += 1;
        return true;
    }
}
