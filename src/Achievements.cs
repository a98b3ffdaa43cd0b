/*
 * Holds every achievement in a static dictionary keyed by its id, filled from hard-coded
 * definitions by LoadAchievements, which Init calls. Get looks achievements up for callers.
 * LoadPassives asks each achievement to apply the bonuses of the stages it has passed onto shared
 * grid variables. UpdateAchievementProgress raises a save flag, and SaveToCloud clears it; Update
 * calls SaveToCloud while the flag is set. Lookups need Init to have run first, because the
 * dictionary starts empty.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Achievements
{ 
    /// <summary>
    /// The flag is static, so it is shared by all callers and stays raised across calls until
    /// SaveToCloud clears it.
    /// </summary>
    private static bool MarkForSave = false;

    /// <summary>
    /// Keyed by each achievement's id field, not by its position in the definition list. The ids
    /// defined here run from 0 to 12 with no gaps.
    /// </summary>
    private static Dictionary<int, Achievement> AchieveLookup = new Dictionary<int, Achievement>();
    /// <summary>
    /// Calling Init twice throws, because LoadAchievements adds the same ids to the dictionary
    /// again and Dictionary.Add rejects duplicate keys.
    /// </summary>
    public static void Init()
    {
        LoadAchievements();
    }

    /// <summary>
    /// Raises the save flag; the next Update call then saves and clears it.
    /// </summary>
    public static void UpdateAchievementProgress(Gridv2.GridInstanceVars vars)
    {
        MarkForSave = true;
    }

    /// <summary>
    /// Uses the indexer, so an unknown key throws KeyNotFoundException instead of returning null as
    /// Get does. The result comes from AddValue: true when the add overshot a threshold and was
    /// held back.
    /// </summary>
    private static bool IncrementAchievementProgress(int Key,int value)
    {
        return AchieveLookup[Key].AddValue(value);
    }
    /// <summary>
    /// Returns null for ids that were never loaded, so callers must test the result before using
    /// it.
    /// </summary>
    public static Achievement Get(int id)
    {
        if(AchieveLookup.ContainsKey(id))
        {
            return AchieveLookup[id];
        }else
        {
            return null;
        }
    }
    /// <summary>
    /// Saves at most once per call, and only after a change has been flagged.
    /// </summary>
    static private void Update()
    {
        if(MarkForSave)
        {
            SaveToCloud();
        }
    }

    static private void ReloadFromCloud()
    {
    }

    /// <summary>
    /// Clears the flag so that Update stops calling this until the next flagged change.
    /// </summary>
    public static void SaveToCloud()
    {
        MarkForSave = false;
    }

    /// <summary>
    /// Applies the passive bonuses of every achievement's reached stages to vars.
    /// </summary>
    public static void LoadPassives(ref Gridv2.GridInstanceVars vars)
    {
        // Each achievement applies only the bonuses of stages it has passed. In these definitions
        // every bonus writes a different field, so the order of visiting does not change the
        // result.
        foreach (Achievement a in AchieveLookup.Values)
        {
            a.LoadPassives(ref vars);
        }
    }

    /// <summary>
    /// Builds thirteen achievements, each with three ascending thresholds, and registers them by
    /// id. Keys come only from the id field, so the numbered comment above an entry is not its key.
    /// </summary>
    public static void LoadAchievements()
    {
        List<Achievement> list = new List<Achievement>();

        //0
        list.Add(new Achievement() { id = 0, currentProgress = 0, SpriteName = "ButtonSmall_Blue",
            GetCount = vars => vars.AchieveCounter[0],
            Stages = new List<AchievementStage>()
            {
                new AchievementStage()
                {
                    // With thresholds 500, 1000 and 5000, progress from 501 to 1000 is stage 1,
                    // from 1001 to 5000 is stage 2, and 5001 is stage 3. Only at 5001, after the
                    // third collection, does LoadPassives run the AchieveMult[0] = 300 bonus.
                    threshHold = 500,
                    RewardDescription = "Icon_Coin",
                },
                new AchievementStage()
                {
                    threshHold = 1000,
                },
                new AchievementStage()
                {
                    threshHold = 5000,
                    PassiveBonus = (ref Gridv2.GridInstanceVars vars) => vars.AchieveMult[0] =300,
                },
            } });
        // 1
        list.Add(new Achievement()
        {
            id = 1,
            currentProgress = 0,
            SpriteName = "Red",
            GetCount = vars => vars.AchieveCounter[1],
            Stages = new List<AchievementStage>()
            {
                new AchievementStage()
                {
                    // Same thresholds and final bonus as id 0, but it reads AchieveCounter[1] and
                    // writes AchieveMult[1].
                    threshHold = 500,

                },
                new AchievementStage()
                {
                    threshHold = 1000,
                },
                new AchievementStage()
                {
                    threshHold = 5000,
                    PassiveBonus = (ref Gridv2.GridInstanceVars vars) => vars.AchieveMult[1] =300
                },
            }
        });
        //2
        list.Add(new Achievement()
        {
            id = 2,
            currentProgress = 0,
            SpriteName = "Red",
            GetCount = vars => vars.AchieveCounter[2],
            Stages = new List<AchievementStage>()
            {
                new AchievementStage()
                {
                    // Mirrors id 1, using counter and multiplier index 2.
                    threshHold = 500,

                },
                new AchievementStage()
                {
                    threshHold = 1000,
                },
                new AchievementStage()
                {
                    threshHold = 5000,
                    PassiveBonus = (ref Gridv2.GridInstanceVars vars) => vars.AchieveMult[2] =300
                },
                }
        });
        //3
        list.Add(new Achievement()
        {
            id = 3,
            currentProgress = 0,
            SpriteName = "ButtonSmall_Green"  ,
            GetCount = vars => vars.AchieveCounter[3],
            Stages = new List<AchievementStage>()
            {
                new AchievementStage()
                {
                    // Mirrors id 1 with index 3 and a different sprite.
                    threshHold = 500,

                },
                new AchievementStage()
                {
                    threshHold = 1000,
                },
                new AchievementStage()
                {
                    threshHold = 5000,
                    PassiveBonus = (ref Gridv2.GridInstanceVars vars) => vars.AchieveMult[3] =300
                },
                }
        });
        //4
        list.Add(new Achievement()
        {
            id = 5,
            currentProgress = 0,
            SpriteName = "Red",
            GetCount = vars => vars.AchieveCounter[5],
            Stages = new List<AchievementStage>()
            {
                new AchievementStage()
                {
                    // This entry has id 5, reading AchieveCounter[5] and setting AchieveMult[5];
                    // id 4 is defined further down.
                    threshHold = 500,

                },
                new AchievementStage()
                {
                    threshHold = 1000,
                },
                new AchievementStage()
                {
                    threshHold = 5000,
                    PassiveBonus = (ref Gridv2.GridInstanceVars vars) => vars.AchieveMult[5] =300
                },
                }
        });
        //5
        list.Add(new Achievement()
        {
            id = 6,
            currentProgress = 0,
            SpriteName = "Red",
            GetCount = vars => vars.AchieveCounter[6],
            Stages = new List<AchievementStage>()
            {
                new AchievementStage()
                {
                    // Id 6 follows the same pattern with index 6.
                    threshHold = 500,

                },
                new AchievementStage()
                {
                    threshHold = 1000,
                },
                new AchievementStage()
                {
                    threshHold = 5000,
                    PassiveBonus = (ref Gridv2.GridInstanceVars vars) => vars.AchieveMult[6] =300
                },
                }
        });
        //6
        list.Add(new Achievement()
        {
            id = 4,
            currentProgress = 0,
            SpriteName = "Red",
            GetCount = vars => vars.AchieveCounter[4],
            Stages = new List<AchievementStage>()
            {
                new AchievementStage()
                {
                    // Id 4 is registered here, after ids 5 and 6; the order of insertion does not
                    // affect lookup by key.
                    threshHold = 500,

                },
                new AchievementStage()
                {
                    threshHold = 1000,
                },
                new AchievementStage()
                {
                    threshHold = 5000,
                    PassiveBonus = (ref Gridv2.GridInstanceVars vars) => vars.AchieveMult[4] =300
                },
                }
        });
        //7
        list.Add(new Achievement()
        {
            id = 7,
            currentProgress = 0,
            SpriteName = "InkyStopped",
            GetCount = vars => vars.AchieveCounter[7],
            Stages = new List<AchievementStage>()
            {
                new AchievementStage()
                {
                    // Lower thresholds of 250, 500 and 2500: progress 251 reaches stage 1, and the
                    // final bonus sets AchieveMult[7] to 2 rather than 300.
                    threshHold = 250,

                },
                new AchievementStage()
                {
                    threshHold = 500,
                },
                new AchievementStage()
                {
                    threshHold = 2500,
                    PassiveBonus = (ref Gridv2.GridInstanceVars vars) => vars.AchieveMult[7] =2
                },
                }
        });
        //8
        list.Add(new Achievement()
        {
            id = 8,
            currentProgress = 0,
            SpriteName = "RockDestory",
            GetCount = vars => vars.AchieveCounter[8],
            Stages = new List<AchievementStage>()
            {
                new AchievementStage()
                {
                    // Same thresholds as id 0, but the final bonus sets AchieveMult[8] to 2.
                    threshHold = 500,

                },
                new AchievementStage()
                {
                    threshHold = 1000,
                },
                new AchievementStage()
                {
                    threshHold = 5000,
                    PassiveBonus = (ref Gridv2.GridInstanceVars vars) => vars.AchieveMult[8] =2
                },
                }
        });
        //9
        list.Add(new Achievement()
        {
            id = 9,
            currentProgress = 0,
            SpriteName = "BombsExplode",
            GetCount = vars => vars.AchieveCounter[9],
            Stages = new List<AchievementStage>()
            {
                new AchievementStage()
                {
                    // The first threshold here is 1000, so stage 1 needs progress 1001, and the
                    // third collection at 5000 unlocks AchieveMult[9] = 2.
                    threshHold = 1000,

                },
                new AchievementStage()
                {
                    threshHold = 2500,
                },
                new AchievementStage()
                {
                    threshHold = 5000,
                    PassiveBonus = (ref Gridv2.GridInstanceVars vars) => vars.AchieveMult[9] =2
                },
                }
        });
        //10
        list.Add(new Achievement()
        {
            id = 10,
            currentProgress = 0,
            SpriteName = "GroupGames",
            GetCount = vars => vars.CreatedGame,
            Stages = new List<AchievementStage>()
            {
                new AchievementStage()
                {
                    // Counts from CreatedGame instead of AchieveCounter, with thresholds 3, 50 and
                    // 100. No stage has a passive bonus, so completing it changes no grid variable
                    // through LoadPassives.
                    threshHold = 3,

                },
                new AchievementStage()
                {
                    threshHold = 50,
                },
                new AchievementStage()
                {
                    threshHold = 100,
                }
                }
        });
        //12
        list.Add(new Achievement()
        {
            id = 12,
            currentProgress = 0,
            SpriteName = "GroupGames",
            Stages = new List<AchievementStage>()
            {
                new AchievementStage()
                {
                    // No GetCount is set for id 12, so that delegate stays null. Its final stage
                    // sets ExperienceMult to 1.05f instead of an AchieveMult slot.
                    threshHold = 25,

                },
                new AchievementStage()
                {
                    threshHold = 100,
                },
                new AchievementStage()
                {
                    threshHold = 250,
                    PassiveBonus = (ref Gridv2.GridInstanceVars vars) => vars.ExperienceMult = 1.05f
                }
                }
        });
        //11
        list.Add(new Achievement()
        {
            id = 11,
            currentProgress = 0,
            SpriteName = "SpecialRainbows",
            GetCount = vars => vars.SpecialSpawned,
            Stages = new List<AchievementStage>()
            {
                new AchievementStage()
                {
                    // Reads SpecialSpawned. No stage carries a passive bonus, so LoadPassives
                    // leaves vars unchanged for this achievement.
                    threshHold = 25,

                },
                new AchievementStage()
                {
                    threshHold = 100,
                },
                new AchievementStage()
                {
                    threshHold = 500,
                }
                }
        });

        // Dictionary.Add throws on a repeated id, so each definition above must keep a unique id.
        for (int i = 0; i < list.Count; ++i)
        {
            AchieveLookup.Add(list[i].id, list[i]);
        }
    }
}
