/*
 * Builds a challenge that changes with each two-hour slot of the local day. Seed turns day and
 * slot into a number. GetConditionData feeds that number through GetRatio to pick a difficulty
 * tier, a reward from RewardIds and a template from Groups. GetTempCondition then turns the
 * template into an ICondition whose target lies between the template's min and max. The result is
 * cached in Generated, keyed by RewardRequested, and LastCD makes each accepted draw differ in
 * type from the one before. MarkForCompletion saves the finished seed and LastCD to prefs so a
 * restart keeps them, and GetTempNextCondition previews the next slot.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DailyChallengeMAnager {
    /// <summary>
    /// Reward id of the challenge in play, written as a side effect of GetConditionData and set to
    /// 1 on the debug swap path; the matching store item is this id plus 50, as MarkForCompletion
    /// and DailyReturns both use.
    /// </summary>
    private static int AwardID;

    /// <summary>
    /// Holds the Seed current at the moment Brag was called; -1 until then.
    /// </summary>
    private static int BraggedDay = -1;

    /// <summary>
    /// Seed that Generated was built for, or the played seed read back from cloud prefs; -1 means
    /// it has not been read yet, and GetTempCondition loads it on its first call.
    /// </summary>
    public static int RewardRequested = -1;

    /// <summary>
    /// Cached condition for the slot in RewardRequested; null until GetTempCondition draws one, and
    /// reset by ClearDC and MarkForCompletion.
    /// </summary>
    private static ICondition Generated;

    private static bool _AllowSwap = false;

    /// <summary>
    /// Index of the debug condition used by the next swap; it is incremented before use, so the
    /// first swap gives case 1, and it wraps to 0 after the last ConditionType.
    /// </summary>
    private static int SwapCheck = 0;

    /// <summary>
    /// Static field initializers run before this body, so the type read here replaces the -1 given
    /// where LastCD is declared.
    /// </summary>
    static DailyChallengeMAnager()
    {
        LastCD = PlayerPrefs.GetInt("DCM_CD", -1);
    }

    /// <summary>
    /// True only in debug builds with _AllowSwap set. It switches GetTempCondition to a fixed cycle
    /// of easy conditions and makes MarkForCompletion store -1 instead of the finished seed.
    /// </summary>
    public static bool AllowSwap
    {
        get
        {
            return Defines.DebugBuild && _AllowSwap;
        }
    }

    /// <summary>
    /// Turns false once the saved played seed equals the current slot's Seed, so a slot's challenge
    /// can be finished once; a saved -1 never matches because Seed is never negative.
    /// </summary>
    public static bool AllowDailyChallenge()
    {
        return !(CloudAndPrefs.Get<int>(PrefName.PlayedDailyChallenge) == Seed);
    }


    public static bool AllowBrag()
    {
        return false;
    }


    /// <summary>
    /// Dropping both the cache and RewardRequested makes the next GetTempCondition reread the
    /// played seed from prefs and draw again, unless that seed is the current one.
    /// </summary>
    public static void ClearDC()
    {
        Generated = null;
        RewardRequested = -1;
    }

    /// <summary>
    /// Length of a slot in minutes: 1440 / 120 gives 12 slots a day, numbered 0 to 11, and
    /// NextSeed's wrap test (24 / 2 - 1 = 11) depends on that count.
    /// </summary>
    private const int MinuteCD = 120;

    public static int Seed
    {
        get
        {
            int day = DateTime.Now.DayOfYear;
            // Slot example: 13:30 is minute 810, and 810 / 120 = 6, so on day 100 the seed is
            // 1,000,000 - 36 = 999,964.
            int slot = (DateTime.Now.Hour * 60 + DateTime.Now.Minute) / MinuteCD;

            // day*day*day stays far below int range for any day of the year (366 cubed is about 49
            // million), so Abs only matters when slot*slot exceeds it on the first days of January.
            return Mathf.Abs(day * day * day - slot * slot);
        }
    }


    public static int NextSeed
    {
        get
        {
            int slot = (DateTime.Now.Hour * 60 + DateTime.Now.Minute) / MinuteCD;
            int day = DateTime.Now.DayOfYear;
            // In the last slot of the day (slot 11, from 22:00) the next slot is slot 0 of the
            // following day; otherwise the slot moves up by one, e.g. day 100 slot 6 gives
            // 1,000,000 - 49 = 999,951.
            if (slot == (24 / 2) - 1)
            {
                slot = 0;
                day++;
            }
            else
            {
                slot++;
            }
            return Mathf.Abs((day * day * day) - (slot * slot));
        }
    }




    private static int cachedSecondsLeft = 0;
    private static int secondsLeft = 0;
    private static string cachedTimeLeft;


    /// <summary>
    /// Returns the time left until the current slot ends, as H:MM:SS. The string is rebuilt only
    /// when the seconds count changes, so repeated reads within one second reuse cachedTimeLeft.
    /// </summary>
    public static string TimeTillNext
    {
        get
        {
            DateTime time = DateTime.Now;
            // Worked example at 13:30:15: minute 810 / 120 = slot 6, which ends at (6 + 1) * 120 =
            // minute 840 = 50,400 s. The current time is 48,615 s, so 1,785 s are left, shown as
            // 0:29:45.
            int slotEnd = time.Hour * 60 + time.Minute;
            slotEnd = slotEnd / MinuteCD;
            slotEnd = slotEnd + 1;
            slotEnd = slotEnd * MinuteCD;
            int timeAsSeconds = time.Hour * 3600 + time.Minute * 60 + time.Second;
            secondsLeft = slotEnd * 60 - timeAsSeconds;
            if(secondsLeft != cachedSecondsLeft)
            {
                // Adding the seconds to a default DateTime splits them into hours, minutes and
                // seconds; the count is at most 7,200, so Hour stays between 0 and 2 and needs no
                // padding.
                DateTime left;
                left = new DateTime();
                left = left.AddSeconds(secondsLeft);
                cachedTimeLeft = left.Hour.ToString("D0") + ":" + left.Minute.ToString("D2") + ":" + left.Second.ToString("D2");
                cachedSecondsLeft = secondsLeft;
            }
            return cachedTimeLeft;
            
        }
    }

    public static void Brag()
    {
        BraggedDay = Seed;
    }

    public static string GetButtonNameForReward()
    {
        return GetButtonNameForReward(AwardID);
    }

    /// <summary>
    /// Maps a reward id to the button name that DailyReturns passes to ButtonCatalog; id 10 and any
    /// id outside 1 to 15 give an empty string.
    /// </summary>
    public static string GetButtonNameForReward(int ID)
    {
        switch (ID)
        {
            case 1:
                return "ColorPicker";
            case 2:
                return "CherryBomb";
            case 3:
                return "SuperCharged";
            case 4:
                return "CherryBombs";
            case 5:
                return "FreezeTime";
            case 6:
                return "Donuts";
            case 7:
                return "ScoreMult";
            case 8:
                return "Roaster";
            case 9:
                return "FMHOD";
            case 10:
                return "";
            case 11:
                return "Spreader";
            case 12:
                return "Lives";
            case 13:
                return "SpawnMoves5";
            case 14:
                return "Muncher";
            case 15:
                return "Rainbows";
            default:
                return "";
        }
    }

    /// <summary>
    /// Returns the Defines value paired with the current AwardID, using the same id table as
    /// GetButtonNameForReward; id 10 and unknown ids give 0.
    /// </summary>
    public static int CurrentAmountForReward()
    {
        switch (AwardID)
        {
            case 1:
                return Defines.Color_Swap;
            case 2:
                return Defines.Static_Discharge;
            case 3:
                return Defines.SpecialGenerator;
            case 4:
                return Defines.BombGenerator;
            case 5:
                return Defines.TimeFreeze;
            case 6:
                return Defines.ShockAWatt;
            case 7:
                return Defines.GizmoScoreMult;
            case 8:
                return Defines.BlobZapper;
            case 9:
                return Defines.GizmoInky;
            case 10:
                return 0;
            case 11:
                return Defines.GizmoVacuum;
            case 12:
                return Defines.Energy;
            case 13:
                return Defines.Moves5;
            case 14:
                return Defines.GizmoMarshmallowNegator;
            case 15:
                return Defines.GizmoRainbowGenerator;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Relies on GetTempCondition having set RewardRequested and AwardID for the challenge in play.
    /// It stores that seed as played, so AllowDailyChallenge turns false for this slot, saves
    /// LastCD under DCM_CD, unlocks store item AwardID + 50 for free and flags a cloud save.
    /// </summary>
    public static void MarkForCompletion()
    {
        if (AllowSwap)
        {
            RewardRequested = -1;
        }
        Generated = null;
        CloudAndPrefs.Set(PrefName.PlayedDailyChallenge, RewardRequested, false);
        PlayerPrefs.SetInt("DCM_CD", LastCD);
        Console.Log(Store.UnlockForFree(AwardID + 50));
        CloudAndPrefs.MarkForSave = true;
    }

    /// <summary>
    /// Template for one condition kind: its type and the range its target is drawn from.
    /// </summary>
    public class ConditionData
    {
        public ConditionType Type;
        public int min;
        public int max;
    }

    /// <summary>
    /// Ordinal values matter. LastCD stores the type as an int in prefs, and the debug swap switch
    /// in GetTempCondition picks cases by ordinal, so inserting or reordering members changes the
    /// meaning of both.
    /// </summary>
    public enum ConditionType
    {
        Colors,
        Special1,
        Special2,
        Special3,
        Score,
        Stage,
        Combos,
        SpecialCombos,
        BoardClear,
        Smore,
        Marsh1,
        Marsh2,
        Marsh3
    }

    /// <summary>
    /// Reward ids per difficulty tier, indexed by the same difficulty as Groups, so this list needs
    /// at least as many entries as Groups; tiers 0 and 1 offer the same ids.
    /// </summary>
    public static List<List<int>> RewardIds = new List<List<int>>()
    {
        new List<int>()
        {
            3,
            4,
            6
        },
                new List<int>()
        {
            3,
            4,
            6
        },
        new List<int>()
        {
            7,
            3,
            4,
            6,
            5,
            11
        },
        new List<int>()
        {
            3,
            4,
            6,
            8,
            9
        },
        new List<int>()
        {
            8,
            4,
            6
        }
    };

    /// <summary>
    /// Each group is a difficulty tier; min and max bound the target value of a condition, with max
    /// exclusive as RangeFromRatio floors.
    /// </summary>
    public static List<List<ConditionData>> Groups = new List<List<ConditionData>>()
    {
        new List<ConditionData>()
        {

            new ConditionData()
            {
                Type = ConditionType.Colors,
                min = 75,
                max = 125
            }
        }
        ,
        new List<ConditionData>()
        {

            new ConditionData()
            {
                Type = ConditionType.Special1,
                min = 10,
                max = 15
            },
            new ConditionData()
            {
                Type = ConditionType.Special2,
                min = 5,
                max = 10
            },
            new ConditionData()
            {
                Type = ConditionType.Special3,
                min = 3,
                max = 5
            }
        },
        new List<ConditionData>()
        {

            new ConditionData()
            {
                Type = ConditionType.Score,
                min = 15000,
                max = 100000
            },
            new ConditionData()
            {
                Type = ConditionType.Stage,
                min = 10,
                max = 20
            }
        },
        new List<ConditionData>()
        {
            new ConditionData()
            {
                Type = ConditionType.Combos,
                min = 5,
                max = 10
            },
            new ConditionData()
            {
                Type = ConditionType.SpecialCombos,
                min = 1,
                max = 3
            },
            new ConditionData()
            {
                Type = ConditionType.BoardClear,
                min = 1,
                max = 3
            }
        },
        new List<ConditionData>()
        {
            new ConditionData()
            {
                Type = ConditionType.Smore,
                min = 3,
                max = 10
            },
            new ConditionData()
            {
                Type = ConditionType.Marsh1,
                min = 20,
                max = 40
            },
            new ConditionData()
            {
                Type = ConditionType.Marsh2,
                min = 5,
                max = 10
            },
            new ConditionData()
            {
                Type = ConditionType.Marsh3,
                min = 1,
                max = 5
            }
        },
    };

    /// <summary>
    /// Ordinal of the last drawn ConditionType, -1 for none; GetTempCondition updates it in memory
    /// and only MarkForCompletion writes it to prefs.
    /// </summary>
    private static int LastCD = -1;
    /// <summary>
    /// Template chosen by the last draw in GetTempCondition.
    /// </summary>
    private static ConditionData cd;
    /// <summary>
    /// Type last returned by TestDailyChallenge; starting at Marsh3 makes the first call wrap to
    /// Colors.
    /// </summary>
    private static ConditionType last = ConditionType.Marsh3;

    public static ICondition GetTempCondition(bool Refresh = false)
    {
        int now = Seed;
        // After a restart, the slot whose challenge was met (MarkForCompletion saves it) is read
        // back, so that slot draws no challenge again.
        if (RewardRequested == -1)
        {
            RewardRequested = CloudAndPrefs.Get<int>(PrefName.PlayedDailyChallenge);
        }
        // With Refresh, a cache built for an earlier slot is dropped; without it, the old
        // condition stays in use after the slot has changed, because a new draw also needs
        // Generated to be null.
        if (Refresh && RewardRequested != now)
            Generated = null;
        if (RewardRequested != now && Generated == null)
        {
            // Setting RewardRequested before drawing makes later calls in the same slot return the
            // cached Generated instead of drawing again.
            RewardRequested = now;
            if (LastCD == -1)
            {
                LastCD = PlayerPrefs.GetInt("DCM_CD", -1);
            }
            if (AllowSwap)
            {
                SwapCheck++;
                // ConditionType has 13 members, so SwapCheck runs from 0 to 12, and each case
                // label is the ordinal of the type it builds; e.g. 8 is BoardClear, built as
                // EventTracker(0, 1) like on the normal path.
                if (SwapCheck > Enum.GetNames(typeof(ConditionType)).Length - 1)
                {
                    SwapCheck = 0;
                }
                switch (SwapCheck)
                {
                    case 0:
                        Generated = GenerateColors(ref now, 10, 15);
                        break;
                    case 8:
                        Generated = new Condition.EventTracker(0, 1);
                        break;
                    case 6:
                        Generated = new Condition.ComboCount(2);
                        break;
                    case 10:
                        Generated = new Condition.MarshmallowCount(2, 1);
                        break;
                    case 11:
                        Generated = new Condition.MarshmallowCount(2, 2);
                        break;
                    case 12:
                        Generated = new Condition.MarshmallowCount(2, 3);
                        break;
                    case 4:
                        Generated = new Condition.Score(1000);
                        break;
                    case 9:
                        Generated = new Condition.SmoreCount(1);
                        break;
                    case 1:
                        Generated = new Condition.EventTracker(1, 1);
                        break;
                    case 2:
                        Generated = new Condition.EventTracker(2, 1);
                        break;
                    case 3:
                        Generated = new Condition.EventTracker(3, 1);
                        break;
                    case 7:
                        Generated = new Condition.EventTracker(4, 1);
                        break;
                    case 5:
                        Generated = new Condition.StageCount(1);
                        break;
                }
                // The swap path leaves LastCD unchanged and always grants reward 1.
                AwardID = 1;
                return Generated;
            }
            cd = null;
            int seed;
            // GetConditionData also overwrites AwardID, so the reward that stays is the one from
            // whichever draw is finally accepted.
            GetConditionData(now, out seed, out cd);
            // Redraws from consecutive seeds until the type differs from the previous challenge's
            // type; e.g. with LastCD holding Score, a Score draw at seed s moves on to s + 1, then
            // s + 2, and so on.
            while (cd.Type == (ConditionType)LastCD)
            {
                now++;
                GetConditionData(now, out seed, out cd);
            }
            Generated = null;
            // Kept only in memory here; it reaches prefs when MarkForCompletion runs.
            LastCD = (int)cd.Type;
            if (cd.Type == ConditionType.Colors)
            {
                Generated = GenerateColors(ref seed, cd.min, cd.max);
            }
            else
            {
                // The target comes from GetRatio of the seed returned by GetConditionData; e.g. a
                // Stage template (10, 20) with ratio 0.514 gives floor(10 + 10 * 0.514) = 15.
                int GeneratedRandomNumberRelativeToMinandMax = RangeFromRatio(GetRatio(seed), cd.min, cd.max);
                // The first EventTracker argument is 0 for BoardClear, 1 to 3 for Special1 to
                // Special3 and 4 for SpecialCombos; the second MarshmallowCount argument is 1 to 3
                // for Marsh1 to Marsh3.
                switch (cd.Type)
                {
                    case ConditionType.BoardClear:
                        Generated = new Condition.EventTracker(0, GeneratedRandomNumberRelativeToMinandMax);
                        break;
                    case ConditionType.Combos:
                        Generated = new Condition.ComboCount(GeneratedRandomNumberRelativeToMinandMax);
                        break;
                    case ConditionType.Marsh1:
                        Generated = new Condition.MarshmallowCount(GeneratedRandomNumberRelativeToMinandMax, 1);
                        break;
                    case ConditionType.Marsh2:
                        Generated = new Condition.MarshmallowCount(GeneratedRandomNumberRelativeToMinandMax, 2);
                        break;
                    case ConditionType.Marsh3:
                        Generated = new Condition.MarshmallowCount(GeneratedRandomNumberRelativeToMinandMax, 3);
                        break;
                    case ConditionType.Score:
                        // Score targets are rounded down to a whole thousand, e.g. 47,382 becomes
                        // 47,000; with a minimum of 15,000 the result never drops below 15,000.
                        Generated = new Condition.Score((GeneratedRandomNumberRelativeToMinandMax / 1000) * 1000);
                        break;
                    case ConditionType.Smore:
                        Generated = new Condition.SmoreCount(GeneratedRandomNumberRelativeToMinandMax);
                        break;
                    case ConditionType.Special1:
                        Generated = new Condition.EventTracker(1, GeneratedRandomNumberRelativeToMinandMax);
                        break;
                    case ConditionType.Special2:
                        Generated = new Condition.EventTracker(2, GeneratedRandomNumberRelativeToMinandMax);
                        break;
                    case ConditionType.Special3:
                        Generated = new Condition.EventTracker(3, GeneratedRandomNumberRelativeToMinandMax);
                        break;
                    case ConditionType.SpecialCombos:
                        Generated = new Condition.EventTracker(4, GeneratedRandomNumberRelativeToMinandMax);
                        break;
                    case ConditionType.Stage:
                        Generated = new Condition.StageCount(GeneratedRandomNumberRelativeToMinandMax);
                        break;
                }
            }
        }
        return Generated;
    }

    /// <summary>
    /// Builds the condition the next slot would draw, using NextSeed and the same redraw and
    /// mapping steps as GetTempCondition. It leaves Generated, RewardRequested and LastCD
    /// untouched, so it can be called at any time without changing the challenge in play.
    /// </summary>
    public static ICondition GetTempNextCondition()
    {
        // GetConditionData below picks the next slot's reward; the current one is kept for the
        // challenge in play.
        int award = AwardID;
        int seed = NextSeed;
        // The type of the challenge in play, which the next slot's draw rejects; the local copy
        // keeps the preview from changing the live state.
        int LastCD = DailyChallengeMAnager.LastCD;
        int conditionSeed;
        ConditionData cd;
        GetConditionData(seed, out conditionSeed, out cd);
        while (cd.Type == (ConditionType)LastCD)
        {
            seed++;
            GetConditionData(seed, out conditionSeed, out cd);
        }
        ICondition cond = null;
        if (cd.Type == ConditionType.Colors)
        {
            cond = GenerateColors(ref conditionSeed, cd.min, cd.max);
        }
        else
        {
            int GeneratedRandomNumberRelativeToMinandMax = RangeFromRatio(GetRatio(conditionSeed), cd.min, cd.max);
            // Same type-to-condition table as in GetTempCondition; a change to one has to be
            // copied to the other, or the preview will differ from the real draw.
            switch (cd.Type)
            {
                case ConditionType.BoardClear:
                    cond = new Condition.EventTracker(0, GeneratedRandomNumberRelativeToMinandMax);
                    break;
                case ConditionType.Combos:
                    cond = new Condition.ComboCount(GeneratedRandomNumberRelativeToMinandMax);
                    break;
                case ConditionType.Marsh1:
                    cond = new Condition.MarshmallowCount(GeneratedRandomNumberRelativeToMinandMax, 1);
                    break;
                case ConditionType.Marsh2:
                    cond = new Condition.MarshmallowCount(GeneratedRandomNumberRelativeToMinandMax, 2);
                    break;
                case ConditionType.Marsh3:
                    cond = new Condition.MarshmallowCount(GeneratedRandomNumberRelativeToMinandMax, 3);
                    break;
                case ConditionType.Score:
                    cond = new Condition.Score((GeneratedRandomNumberRelativeToMinandMax / 1000) * 1000);
                    break;
                case ConditionType.Smore:
                    cond = new Condition.SmoreCount(GeneratedRandomNumberRelativeToMinandMax);
                    break;
                case ConditionType.Special1:
                    cond = new Condition.EventTracker(1, GeneratedRandomNumberRelativeToMinandMax);
                    break;
                case ConditionType.Special2:
                    cond = new Condition.EventTracker(2, GeneratedRandomNumberRelativeToMinandMax);
                    break;
                case ConditionType.Special3:
                    cond = new Condition.EventTracker(3, GeneratedRandomNumberRelativeToMinandMax);
                    break;
                case ConditionType.SpecialCombos:
                    cond = new Condition.EventTracker(4, GeneratedRandomNumberRelativeToMinandMax);
                    break;
                case ConditionType.Stage:
                    cond = new Condition.StageCount(GeneratedRandomNumberRelativeToMinandMax);
                    break;
            }
        }
        AwardID = award;
        return cond;
    }

        /// <summary>
        /// Steps through every ConditionType in declaration order, one per call, and returns a
        /// fixed easy condition for each; after Marsh3 it wraps back to Colors.
        /// </summary>
        private static ICondition TestDailyChallenge()
        {
            if (last == ConditionType.Marsh3)
            {
                last = ConditionType.Colors;
            }
            else
            {
                last = last + 1;
            }

            switch (last)
            {
                case ConditionType.BoardClear:
                    {
                        return new Condition.EventTracker(0, 1);
                    }
                case ConditionType.Combos:
                    {
                        return new Condition.ComboCount(5);
                    }
                case ConditionType.Marsh1:
                    {
                        return new Condition.MarshmallowCount(20, 1);
                    }
                case ConditionType.Marsh2:
                    {
                        return new Condition.MarshmallowCount(5, 2);
                    }
                case ConditionType.Marsh3:
                    {
                        return new Condition.MarshmallowCount(1, 3);
                    }
                case ConditionType.Score:
                    {
                        return new Condition.Score(50000);
                    }
                case ConditionType.Smore:
                    {
                        return new Condition.SmoreCount(3);
                    }
                case ConditionType.Special1:
                    {
                        return new Condition.EventTracker(1, 10);
                    }
                case ConditionType.Special2:
                    {
                        return new Condition.EventTracker(2, 5);
                    }
                case ConditionType.Special3:
                    {
                        return new Condition.EventTracker(3, 3);
                    }
                case ConditionType.SpecialCombos:
                    {
                        return new Condition.EventTracker(4, 2);
                    }
                case ConditionType.Stage:
                    {
                        return new Condition.StageCount(10);
                    }
                case ConditionType.Colors:
                    {
                        // The Colors test asks for 10 matches each of red, green and blue.
                        Hashtable ht = new Hashtable();
                        BlockType def = BlockType.BaseNone;
                        ht.Add(Gridv2.Grid.BTA[BlockType.Red], 10);
                        ht.Add(Gridv2.Grid.BTA[BlockType.Green], 10);
                        ht.Add(Gridv2.Grid.BTA[BlockType.Blue], 10);
                        return new Condition.Matches(ht, def);
                    }
                default:
                    Console.Log("Unknown Condition Type!" + last);
                    return null;
            }
        }

        /// <summary>
        /// Draws from consecutive ratios: GetRatio(now) picks the tier, GetRatio(now + 1) the
        /// template and GetRatio(now + 3) the reward. The seed comes back as now + 2 for the
        /// caller's next ratio.
        /// </summary>
        private static void GetConditionData(int now, out int seed, out ConditionData cd)
        {
            // Example: for now = 1, GetRatio gives 16838 / 32768 ≈ 0.514, and floor(5 * 0.514) = 2
            // selects the third tier.
            seed = now;
            //Dificulty level random
            int difficulty = RangeFromRatio(GetRatio(seed), 0, Groups.Count);
            seed++;

            // The index floor(ratio * count) stays below count because GetRatio is at most 32767 /
            // 32768; e.g. 0.99997 * 3 floors to 2.
            AwardID = RewardIds[difficulty][(int)Mathf.Floor(GetRatio(seed + 2) * RewardIds[difficulty].Count)];
            {
                StoreDefinitions.ProductType prod = (StoreDefinitions.ProductType)Store.GetObject(AwardID + 50).GameEnumType;
                // Falls back to reward 1 when Defines.GetHighScore for the drawn product's
                // ReverseUnlock entry is 0.
                if(Defines.GetHighScore(VisualStuff.ReverseUnlock[prod]) == 0)
                {
                    AwardID = 1;
                }
            }
            // Uses now + 1, the seed just after the one that chose the tier.
            cd = Groups[difficulty][(int)Mathf.Floor(GetRatio(seed) * Groups[difficulty].Count)];
            seed++;
        }

    /// <summary>
    /// Picks three distinct colors out of seven by removing each pick from the list, then draws a
    /// total in [min, max). The first two colors each get 20% to 39.9% of what is still left,
    /// floored, and the third gets the remainder, so the amounts always add up to the total. Each
    /// ratio consumes one seed, six in all, and the caller's seed advances by that count through
    /// ref.
    /// </summary>
    private static ICondition GenerateColors(ref int seed, int min, int max)
        {
            List<BlockType> Colors = new List<BlockType>() { BlockType.Red, BlockType.Blue, BlockType.Green, BlockType.Yellow, BlockType.Cyan, BlockType.Pink, BlockType.Orange };
            List<BlockType> RandomColors = new List<BlockType>();
            int rand = 0;
            for (int c = 0; c < 3; c++)
            {
                rand = RangeFromRatio(GetRatio(seed), 0, Colors.Count);
                seed += 1;
                RandomColors.Add(Colors[rand]);
                Colors.RemoveAt(rand);
            }

            int amount = RangeFromRatio(GetRatio(seed), min, max);
            seed += 1;
            List<int> Amounts = new List<int>();
            int goal = 0;
            for (int i = 0; i < 2; i++)
            {
                // Example: a total of 100 with draws of 300 and 250 gives 30, then floor(0.25 *
                // 70) = 17, which leaves 53 for the third color.
                goal = Mathf.FloorToInt((RangeFromRatio(GetRatio(seed), 200, 400) / 1000f) * amount);
                amount -= goal;
                seed += 1;
                Amounts.Add(goal);
            }
            Amounts.Add(amount);
            Hashtable ht = new Hashtable();
            BlockType def = BlockType.BaseNone;
            for (int i = 0; i < 3; i++)
            {
                // Keys come from Gridv2.Grid.BTA for each chosen color; the colors are distinct,
                // so Add is never given the same color twice.
                ht.Add(Gridv2.Grid.BTA[RandomColors[i]], Amounts[i]);
            }
            return new Condition.Matches(ht, def);
        }

        /// <summary>
        /// One linear congruential step in long arithmetic: (seed * 1103515245 + 12345) / 65536,
        /// kept to 15 bits by % 32768, then scaled into [0, 1). For example, seed 1 gives
        /// 1,103,527,590 / 65536 = 16838, so 16838 / 32768 ≈ 0.514, and seed 0 gives 0. The same
        /// seed always gives the same ratio, which is what makes a slot's challenge repeatable.
        /// </summary>
        public static float GetRatio(long seed)
    {
        return Mathf.Floor((seed * 1103515245L + 12345L) / 65536L % 32768L) / 32768f;
    }

    //Generated Random Number
    public static int RangeFromRatio(float ratio, int min, int max)
    {
        // With a ratio in [0, 1) the result lies between min and max - 1; e.g. ratio 0.514 with
        // min 0 and max 5 gives floor(2.57) = 2.
        return (int)Mathf.Floor(min + (max - min) * ratio);
    }

    /// <summary>
    /// Returns the cached condition without drawing; null until GetTempCondition has drawn one, and
    /// again after ClearDC or MarkForCompletion.
    /// </summary>
    public static ICondition GetCondition()
    {
        return Generated;
    }
}
