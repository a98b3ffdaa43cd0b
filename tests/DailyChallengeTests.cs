using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Free play's daily challenge: one a two-hour slot of the clock, drawn from the slot's seed.
/// </summary>
[Collection("Engine")]
public class DailyChallengeTests : EngineTest
{
    /// <summary>
    /// Saved values and the store, as the start loads them (once a process), then every product's
    /// unlock level scored, so that any reward may be drawn.
    /// </summary>
    static void Load()
    {
        DefinesTests.LoadPrefs();
        IEnumerator store = StoreDefinitions.Init();
        while (store.MoveNext())
        {
        }
        foreach (int level in VisualStuff.ReverseUnlock.Values)
        {
            Defines.SetLevelScore(level, 100);
        }
        DailyChallengeMAnager.ClearDC();
    }

    static string Describe(ICondition c)
    {
        return c.AnalyticName + ": " + c.GetVisualStatus(ConditionStatus.DailyChallenge);
    }

    [Fact]
    public void TheSlotGivesTheSameChallengeEachTimeAndTheNextSlotAnotherOnceItIsMet()
    {
        Load();
        ICondition now = DailyChallengeMAnager.GetTempCondition(true);
        string next = Describe(DailyChallengeMAnager.GetTempNextCondition());

        Assert.Equal(Describe(now), Describe(DailyChallengeMAnager.GetTempCondition(true)));
        Assert.Equal(next, Describe(DailyChallengeMAnager.GetTempNextCondition()));

        DailyChallengeMAnager.MarkForCompletion();
        Assert.NotEqual(now.AnalyticName, DailyChallengeMAnager.GetTempNextCondition().AnalyticName);
    }
}
