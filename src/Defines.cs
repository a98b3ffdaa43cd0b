using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's saved state, typed. Each member reads and writes the CloudAndPrefs value of the
/// PrefName that holds it, so a caller's MarkForSave or SaveToLocal persists the change.
/// CloudAndPrefs.Init must have run first.
/// </summary>
public static class Defines
{
    /// <summary>
    /// Energy comes back over time up to this many; purchases may go past it.
    /// </summary>
    private const int MaxEnergy = 5;

    /// <summary>
    /// Seconds for one energy to come back (30 minutes); the "tte" label counts it down in minutes
    /// and seconds.
    /// </summary>
    private const float SecondsPerEnergy = 1800f;

    public const bool DebugBuild = false;
    public const bool FreeEveryThing = false;

    /// <summary>
    /// Quitting a level from the pause confirm costs an energy.
    /// </summary>
    public const bool ConsumeEnergy = true;

    /// <summary>
    /// A free-play score at or above this earns an energy.
    /// </summary>
    public const int FreePlayScoreForEnergy = 10000;

    /// <summary>
    /// Raised with the level whenever SetLevelScore keeps a new high score.
    /// </summary>
    public static event Action<int> ScoreDataChanged;

    public static int Coins { get { return CloudAndPrefs.Get<int>(PrefName.Coins); } set { CloudAndPrefs.Set(PrefName.Coins, value); } }
    public static int Color_Swap { get { return CloudAndPrefs.Get<int>(PrefName.ColorSwap); } set { CloudAndPrefs.Set(PrefName.ColorSwap, value); } }
    public static int Static_Discharge { get { return CloudAndPrefs.Get<int>(PrefName.StaticDischarge); } set { CloudAndPrefs.Set(PrefName.StaticDischarge, value); } }
    public static int Moves5 { get { return CloudAndPrefs.Get<int>(PrefName.Moves5); } set { CloudAndPrefs.Set(PrefName.Moves5, value); } }
    public static int LastChanceCount { get { return CloudAndPrefs.Get<int>(PrefName.LastChance); } set { CloudAndPrefs.Set(PrefName.LastChance, value); } }
    public static int BombCount { get { return CloudAndPrefs.Get<int>(PrefName.Bomb); } }
    public static int SpecialPhaseCount { get { return CloudAndPrefs.Get<int>(PrefName.SpecialPhases); } }
    /// <summary>
    /// Kept in the MadScientist counter.
    /// </summary>
    public static int KingBuddyCount { get { return CloudAndPrefs.Get<int>(PrefName.MadScientist); } }
    public static int Buttons { get { return CloudAndPrefs.Get<int>(PrefName.Buttons); } }
    public static int CurrentChapter { get { return CloudAndPrefs.Get<int>(PrefName.CurrentChapter); } set { CloudAndPrefs.Set(PrefName.CurrentChapter, value); } }

    public static int GizmoInky { get { return CloudAndPrefs.Get<int>(PrefName.GizmoInky); } set { CloudAndPrefs.Set(PrefName.GizmoInky, value); } }
    public static int GizmoPressure { get { return CloudAndPrefs.Get<int>(PrefName.GizmoPressure); } }
    public static int GizmoVacuum { get { return CloudAndPrefs.Get<int>(PrefName.GizmoVacuum); } set { CloudAndPrefs.Set(PrefName.GizmoVacuum, value); } }
    public static int GizmoScoreMult { get { return CloudAndPrefs.Get<int>(PrefName.GizmoScoreMult); } set { CloudAndPrefs.Set(PrefName.GizmoScoreMult, value); } }
    public static int BlobZapper { get { return CloudAndPrefs.Get<int>(PrefName.BlobZapper); } set { CloudAndPrefs.Set(PrefName.BlobZapper, value); } }
    public static int TimeFreeze { get { return CloudAndPrefs.Get<int>(PrefName.TimeFreeze); } set { CloudAndPrefs.Set(PrefName.TimeFreeze, value); } }
    public static int Phase3Boost { get { return CloudAndPrefs.Get<int>(PrefName.Phase3Boost); } set { CloudAndPrefs.Set(PrefName.Phase3Boost, value); } }
    public static int BombGenerator { get { return CloudAndPrefs.Get<int>(PrefName.BombGenerator); } set { CloudAndPrefs.Set(PrefName.BombGenerator, value); } }
    public static int SpecialGenerator { get { return CloudAndPrefs.Get<int>(PrefName.SpecialGenerator); } set { CloudAndPrefs.Set(PrefName.SpecialGenerator, value); } }
    public static int ShockAWatt { get { return CloudAndPrefs.Get<int>(PrefName.ShockAWatt); } set { CloudAndPrefs.Set(PrefName.ShockAWatt, value); } }
    public static int GizmoRainbowGenerator { get { return CloudAndPrefs.Get<int>(PrefName.RainbowGenerator); } set { CloudAndPrefs.Set(PrefName.RainbowGenerator, value); } }
    public static int GizmoMarshmallowNegator { get { return CloudAndPrefs.Get<int>(PrefName.MarshmallowNegator); } set { CloudAndPrefs.Set(PrefName.MarshmallowNegator, value); } }

    /// <summary>
    /// The gizmo counters by gizmo id, in Gizmo.GetCount's order.
    /// </summary>
    private static readonly PrefName[] GizmoCounters =
    {
        PrefName.GizmoInky, PrefName.GizmoPressure, PrefName.GizmoVacuum, PrefName.GizmoScoreMult,
        PrefName.BlobZapper, PrefName.TimeFreeze, PrefName.Phase3Boost, PrefName.BombGenerator,
        PrefName.SpecialGenerator, PrefName.ShockAWatt, PrefName.RainbowGenerator, PrefName.MarshmallowNegator
    };

    /// <summary>
    /// Uses up one of the gizmo's counter.
    /// </summary>
    public static void DecrementGizmo(int gizmoId)
    {
        CloudAndPrefs.Set(GizmoCounters[gizmoId], CloudAndPrefs.Get<int>(GizmoCounters[gizmoId]) - 1);
    }

    /// <summary>
    /// Reading first adds the energy that came back since TimeSinceLastEnergy. Spending from full
    /// starts that clock.
    /// </summary>
    public static int Energy
    {
        get
        {
            int energy = CloudAndPrefs.Get<int>(PrefName.Energy);
            if (energy >= MaxEnergy)
                return energy;
            DateTime last = LastEnergyTime;
            int back = Math.Min((int)((DateTime.Now - last).TotalSeconds / SecondsPerEnergy), MaxEnergy - energy);
            if (back > 0)
            {
                // The clock moves on by whole periods only, so a part period keeps counting.
                CloudAndPrefs.Set(PrefName.TimeSinceLastEnergy, last.AddSeconds(back * SecondsPerEnergy).ToString());
                CloudAndPrefs.Set(PrefName.Energy, energy + back);
            }
            return energy + back;
        }
        set
        {
            if (value < MaxEnergy && Energy >= MaxEnergy)
                CloudAndPrefs.Set(PrefName.TimeSinceLastEnergy, DateTime.Now.ToString());
            CloudAndPrefs.Set(PrefName.Energy, value);
        }
    }

    /// <summary>
    /// Seconds until the next energy comes back, or -1 when energy is full.
    /// </summary>
    public static float SecondsTillNextEnergy
    {
        get
        {
            if (Energy >= MaxEnergy)
                return -1;
            return SecondsPerEnergy - (float)(DateTime.Now - LastEnergyTime).TotalSeconds;
        }
    }

    private static DateTime LastEnergyTime
    {
        get { return DateTime.Parse(CloudAndPrefs.Get<string>(PrefName.TimeSinceLastEnergy)); }
    }

    /// <summary>
    /// High scores by level; "-1" is free play.
    /// </summary>
    private static Dictionary<string, object> ScoreData
    {
        get { return CloudAndPrefs.Get<Dictionary<string, object>>(PrefName.ScoreData); }
    }

    /// <summary>
    /// The level's high score, 0 when it has none.
    /// </summary>
    public static int GetHighScore(int level)
    {
        object score;
        return ScoreData.TryGetValue(level.ToString(), out score) ? (int)score : 0;
    }

    /// <summary>
    /// Keeps the score only when it beats the level's high score. A challenge level (1000 and up)
    /// is also marked done, which GetChallengeScore reads.
    /// </summary>
    public static void SetLevelScore(int level, int score)
    {
        if (level >= 1000)
        {
            Dictionary<string, object> done = CloudAndPrefs.Get<Dictionary<string, object>>(PrefName.ChallengeScores);
            done[level.ToString()] = 1;
            CloudAndPrefs.Set(PrefName.ChallengeScores, done);
        }
        if (score <= GetHighScore(level))
            return;
        Dictionary<string, object> scores = ScoreData;
        scores[level.ToString()] = score;
        CloudAndPrefs.Set(PrefName.ScoreData, scores);
        if (ScoreDataChanged != null)
            ScoreDataChanged(level);
    }

    /// <summary>
    /// The furthest map level reached: one past the highest level with a score, 1 before any.
    /// </summary>
    public static int CurrentLevel
    {
        get
        {
            int current = 1;
            foreach (KeyValuePair<string, object> score in ScoreData)
            {
                int level = int.Parse(score.Key);
                if (level >= current && level < LevelSelect.MaxLevel && (int)score.Value > 0)
                    current = level + 1;
            }
            return current;
        }
    }

    /// <summary>
    /// The free-play high score.
    /// </summary>
    public static int TopScore { get { return GetHighScore(-1); } }

    /// <summary>
    /// The free-play goal: the high score, but at least the score that earns an energy.
    /// </summary>
    public static int TopScoreWithMinimum { get { return Mathf.Max(TopScore, FreePlayScoreForEnergy); } }

    /// <summary>
    /// 1 once the challenge is done, else 0.
    /// </summary>
    public static int GetChallengeScore(int level)
    {
        object score;
        return CloudAndPrefs.Get<Dictionary<string, object>>(PrefName.ChallengeScores).TryGetValue(level.ToString(), out score) ? (int)score : 0;
    }

    /// <summary>
    /// The tutorials already seen; callers add to it and mark for save.
    /// </summary>
    public static List<string> KnownTutorials { get { return CloudAndPrefs.Get<List<string>>(PrefName.Tutorial); } }

    public static bool IsFreePlayUnlocked { get { return CurrentLevel >= LevelSelect.FreePlayLevel; } }
    public static bool IsFBAUnlocked { get { return CurrentLevel >= LevelSelect.FBALevel; } }
}
