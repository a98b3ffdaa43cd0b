/*
 * Defines one Gizmo subclass per boost, each reacting to the GizmoEvent values passed into
 * RunEventInt. Every class calls Defines.DecrementGizmo(ID) when it fires, either on NewGizmo or
 * on the first Update that finds the grid in the state it needs. Firing then changes shared state
 * on Spawner or Gridv2.Grid, or queues a grid event. Each instance keeps its own flags and timers
 * (ran, exploded, used, Charges, LifeTime), so later Update calls do nothing once the effect has
 * gone off. Timed boosts count down by deltaTime on each Update.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sets Spawner.FreezeInky on NewGizmo; nothing in this class sets it back to false.
/// </summary>
public class InkysCage : Gizmo
{
    /// <summary>
    /// ID is the value handed to Defines.DecrementGizmo when the boost fires, and differs for every
    /// class in this file.
    /// </summary>
    public override int ID
    {
        get
        {
            return 0;
        }
    }

    /// <summary>
    /// Create returns a fresh instance, so per-use fields such as Charges, exploded or LifeTime
    /// start from their initial values.
    /// </summary>
    public override Gizmo Create()
    {
        return new InkysCage();
    }

    public override string Name
    {
        get
        {
            return "Inky's Cage";
        }
    }

    /// <summary>
    /// Only NewGizmo is handled; any other event falls through the switch with no effect.
    /// </summary>
    public override void RunEventInt(GizmoEvent eve, object o)
    {
        switch (eve)
        {
            case GizmoEvent.NewGizmo:
                Defines.DecrementGizmo(ID);
                Spawner.FreezeInky = true;
                break;
        }
    }
}
public class PressureGuage : Gizmo
{
    public override int ID
    {
        get
        {
            return 1;
        }
    }

    public override Gizmo Create()
    {
        return new PressureGuage();
    }

    public override string Name
    {
        get
        {
            return "Pressure Gauge";
        }
    }

    public override void RunEventInt(GizmoEvent eve, object o)
    {
        switch (eve)
        {
            case GizmoEvent.NewGizmo:
                Defines.DecrementGizmo(ID);
                // PressureMax is raised to 30 on the shared CurrentVars, and this class never
                // restores the earlier value.
                Gridv2.Grid.CurrentVars.PressureMax = 30;
                break;
        }
    }
}
public class ForkZapper : Gizmo
{
    /// <summary>
    /// Sweeps still available: starts at 3, drops by one per sweep queued, and AllColumnsClean does
    /// nothing once it reaches 0.
    /// </summary>
    private int Charges = 3;
    public override int ID
    {
        get
        {
            return 2;
        }
    }

    public override Gizmo Create()
    {
        return new ForkZapper();
    }

    public override string Name
    {
        get
        {
            return "Fork Zapper";
        }
    }

    /// <summary>
    /// Allows at most one sweep between Update events: set when a sweep is queued and cleared on
    /// the next Update, so several AllColumnsClean events in one frame spend a single charge.
    /// </summary>
    private bool RanThisIter = false;
    public override void RunEventInt(GizmoEvent eve, object o)
    {
        switch (eve)
        {
            case GizmoEvent.NewGizmo:
                Defines.DecrementGizmo(ID);
                break;
            case GizmoEvent.AllColumnsClean:
                if (Charges <= 0 || RanThisIter)
                    break;
                // Only the row three below the top is scanned; the first occupied cell in that row
                // sends one sweep and spends one charge.
                for (int i = 0; i < Gridv2.Grid.GRID_WIDTH; i++)
                {
                    Block thisBlock = Gridv2.Grid.GetBlock(i, Gridv2.Grid.GRID_HEIGHT - 3, Gridv2.Grid.BlockReturn.GameBlock);
                    if (thisBlock != null)
                    {
                        Console.Log("HERE: " + i + ":" + (Gridv2.Grid.GRID_HEIGHT - 3), thisBlock);
                        Charges--;
                        RanThisIter = true;
                        // One ForkZapper grid event of type Top2Gizmo is queued per charge spent.
                        Gridv2.Grid.AddEvent(new Gridv2.GridEvents.ForkZapper(Gridv2.GridEvents.ForkZapper.FType.Top2Gizmo));
                        break;
                    }
                }
                break;
        }

        // Update is not a case in the switch, so this block is its only handling; clearing the
        // flag re-arms the zapper for the next AllColumnsClean.
        if(eve == GizmoEvent.Update)
        {
            if (RanThisIter)
            {
                RanThisIter = false;
            }
        }
    }
}
public class ScoreMultiplier : Gizmo
{
    /// <summary>
    /// Seconds of doubled score, counted down by deltaTime scaled by Grid.AnimationSpeed.
    /// </summary>
    public float LifeTime = 30;
    /// <summary>
    /// One-shot flags: the first makes the music swap happen on the first Update only, the second
    /// makes the end-of-boost cleanup run once.
    /// </summary>
    bool scoreMultAudio = true;
    bool endScoreMult = true;

    public override int ID
    {
        get
        {
            return 3;
        }
    }

    public override string Name
    {
        get
        {
            return "ScoreMult";
        }
    }

    public override Gizmo Create()
    {
        return new ScoreMultiplier();
    }
    public override void RunEventInt(GizmoEvent eve, object o)
    {
        switch (eve)
        {
            case GizmoEvent.NewGizmo:
                Defines.DecrementGizmo(ID);
                // ScoreMult stays at 2 until Update sees LifeTime drop below zero and sets it back
                // to 1.
                Gridv2.Grid.CurrentVars.ScoreMult = 2;
                Debug.LogError(Name);
                // The name is added to Spawner.ActiveGizmos only if absent, so a repeated NewGizmo
                // does not duplicate it.
                if (!Spawner.ActiveGizmos.Contains(Name))
                    Spawner.ActiveGizmos.Add(Name);
                break;
            case GizmoEvent.Update:
                if (LifeTime > 0)
                {
                    if (scoreMultAudio)
                    {
                        scoreMultAudio = false;
                        if (ScreenManager.QuestViewSong.IsPlaying)
                            ScreenManager.QuestViewSong.Stop();
                        if (ScreenManager.FreePlayViewSong.IsPlaying)
                            ScreenManager.FreePlayViewSong.Stop();
                        ScreenManager.ScoreMult.Play();
                    }
                    // With AnimationSpeed 2 and deltaTime 0.016, each frame removes 0.032, so 30
                    // units last about 937 frames, roughly 15 seconds of real time.
                    LifeTime-= UnityEngine.Time.deltaTime * Gridv2.Grid.AnimationSpeed;
                    if(LifeTime < 0)
                    {
                        Console.Log("Score mult end");
                        Gridv2.Grid.CurrentVars.ScoreMult = 1;
                    }
                }

                // Also runs on the same Update in which LifeTime crossed zero; LoadedLevel -1
                // restarts FreePlayViewSong, any other value restarts QuestViewSong.
                if(LifeTime <= 0 && endScoreMult)
                {
                    endScoreMult = false;
                    ScreenManager.ScoreMult.Stop();
                    if (Spawner.LoadedLevel == -1)
                        ScreenManager.FreePlayViewSong.Play();
                    else
                        ScreenManager.QuestViewSong.Play();
                    // The icon keyed by this boost's Name is removed only if BecauseChanges.Icons
                    // still holds it.
                    if (BecauseChanges.Icons.ContainsKey(Name))
                        BecauseChanges.Instance.RemoveIcon(Name);
                }
                break;
        }
    }
}
public class BlobZapper : Gizmo
{
    /// <summary>
    /// Keeps the blob-clearing event to a single queueing per instance.
    /// </summary>
    private bool ran;

    public override int ID
    {
        get
        {
            return 4;
        }
    }

    public override Gizmo Create()
    {
        return new BlobZapper();
    }

    public override string Name
    {
        get
        {
            return "Blob Zapper";
        }
    }

    public override void RunEventInt(GizmoEvent eve, object o)
    {
        switch (eve)
        {
            case GizmoEvent.Update:
                // Waits, retrying each Update, until the grid is not dirty; the gizmo is spent
                // here rather than on NewGizmo.
                if (!ran && !Gridv2.Grid.IsDirty)
                {
                    Defines.DecrementGizmo(ID);
                    ran = true;
                    Gridv2.Grid.AddEvent(new Gridv2.GridEvents.DestoryBlobs());
                }
                break;
        }
    }
}
public class TimeFreeze : Gizmo
{
    /// <summary>
    /// Kept so Update can lift the freeze; stays null when the lose condition is not timed, and
    /// Update then only counts AddTime down.
    /// </summary>
    Condition.Timed LC;
    /// <summary>
    /// Freeze length in seconds, counted down by unscaled deltaTime, unlike ScoreMultiplier which
    /// scales by AnimationSpeed.
    /// </summary>
    float AddTime = 15f;

    public override int ID
    {
        get
        {
            return 5;
        }
    }

    public override Gizmo Create()
    {
        return new TimeFreeze();
    }

    public override string Name
    {
        get
        {
            return "Time Freeze";
        }
    }

    public override void RunEventInt(GizmoEvent eve, object o)
    {
        switch (eve)
        {
            case GizmoEvent.NewGizmo:
                Defines.DecrementGizmo(ID);
                // DecrementGizmo has already run, so the gizmo is consumed even when this check
                // returns with only a warning.
                if (!(Spawner.GameConditions.LC is Condition.Timed))
                {
                    Console.LogWarning("Attempting to use " + Name + " when it is not a timed lose condition!");
                    return;
                }

                LC = Spawner.GameConditions.LC as Condition.Timed;
                LC.IsFroxen = true;
                BecauseChanges.StartFreeze();
                break;
            case GizmoEvent.Update:
                if(AddTime > 0)
                {
                    AddTime -= UnityEngine.Time.deltaTime;
                    if(AddTime < 0 && LC != null)
                        LC.IsFroxen = false;
                }
                break;
        }
    }
}
public class Phase3Boost : Gizmo
{
    /// <summary>
    /// The block and its colour are captured at NewGizmo, so the later OnMatch uses the colour the
    /// block had when chosen.
    /// </summary>
    Block Selected;
    bool used;
    BlockType Color;
    /// <summary>
    /// Delay in seconds before the chosen block is matched; the same starting value is written to
    /// Gizmo.MaxTimeInit.
    /// </summary>
    float GoOffTime = 1;


    public override int ID
    {
        get
        {
            return 6;
        }
    }

    public override Gizmo Create()
    {
        return new Phase3Boost();
    }

    public override string Name
    {
        get
        {
            return "Phase 3 Boost";
        }
    }

    public override void RunEventInt(GizmoEvent eve, object o)
    {
        switch (eve)
        {
            case GizmoEvent.NewGizmo:
                Defines.DecrementGizmo(ID);
                Gizmo.MaxTimeInit = GoOffTime;
                Selected = Gridv2.Grid.getRandomColoredBlock();
                Color = Selected.Type;

                // The decoration and the "P3" animation state mark the chosen block while the
                // delay runs.
                Selected.AttachDecoration(new Decoration_SM_P3());
                Selected.SetAnimationState("P3");
                break;
            case GizmoEvent.Update:
                if(!used)
                {
                    if(GoOffTime > 0)
                    {
                        GoOffTime -= UnityEngine.Time.deltaTime;
                    }
                    if(GoOffTime <= 0)
                    {
                        // A block already dying or destroyed ends the boost without a match;
                        // otherwise the match waits, retrying each Update, until the grid is not
                        // dirty.
                        if(Selected.State != BlockState.AnimatingDeath && Selected.State != BlockState.Destoryed)
                        {
                            if (!Gridv2.Grid.IsDirty)
                            {
                                used = true;
                                Selected.OnMatch(Color);
                            }
                        }
                        else
                        {
                            used = true;
                        }
                    }
                }
                break;
        }
    }
}
public class BombGenerator : Gizmo
{
    /// <summary>
    /// Makes the blast a single event per instance.
    /// </summary>
    bool exploded;
    public override int ID
    {
        get
        {
            return 7;
        }
    }

    public override Gizmo Create()
    {
        return new BombGenerator();
    }

    public override string Name
    {
        get
        {
            return "";
        }
    }

    public override void RunEventInt(GizmoEvent eve, object o)
    {
        switch (eve)
        {
            case GizmoEvent.Update:
                // Fires on the first Update with no grid event running and a clean grid; until
                // then each Update retries.
                if (!exploded && !Gridv2.Grid.RunningEvent && !Gridv2.Grid.IsDirty)
                {
                    Defines.DecrementGizmo(ID);
                    exploded = true;
                    List<Block> all = new List<Block>();
                    for (int i = 0; i < Gridv2.Grid.GRID_WIDTH; i++)
                    {
                        for (int j = 0; j < Gridv2.Grid.GRID_HEIGHT; j++)
                        {
                            Block b = Gridv2.Grid.GetBlock(i, j, Gridv2.Grid.BlockReturn.GameBlock);
                            // Candidates must be non-black, not an objective, not special, and
                            // have at most one life.
                            if (b && b.Type != BlockType.Black && !b.IsObjective && !b.IsSpecial && b.Lives <= 1)
                                all.Add(b);
                        }
                    }
                    // The pick count is capped by the candidates: with one candidate, count
                    // becomes 1.
                    int count = 2;
                    if (count > all.Count)
                        count = all.Count;
                    List<UnityEngine.Vector2> poss = new List<UnityEngine.Vector2>();
                    // A drawn block leaves the list; one that fails the check does not use up a
                    // pick, so two positions come back while enough blocks pass.
                    for (int i = 0; i < count; i++)
                    {
                        if (all.Count == 0)
                            break;
                        Block b = all[UnityEngine.Random.Range(0, all.Count)];
                        all.Remove(b);
                        // Example with candidates A (flickering), B and C: drawing A rejects it
                        // and steps i back, then B and C are accepted. If every candidate fails,
                        // the empty-list check ends the loop and fewer positions, possibly none,
                        // are passed on.
                        if(!b.IsFlicker && b.Multiplier == 1 && !b.IsSpecial)
                            poss.Add(new UnityEngine.Vector2(b.Pos_X, b.Pos_Y));
                        else
                            i--;
                    }
                    // BirthdayBlaster receives whatever positions were collected, which may be
                    // fewer than two.
                    Gridv2.Grid.AddEvent(new Gridv2.GridEvents.BirthdayBlaster(poss));
                }
                break;
        }
    }
}
public class SpecialGenerator : Gizmo
{
    bool exploded;
    public override int ID
    {
        get
        {
            return 8;
        }
    }

    public override Gizmo Create()
    {
        return new SpecialGenerator();
    }

    public override string Name
    {
        get
        {
            return "Special Generator";
        }
    }

    public override void RunEventInt(GizmoEvent eve, object o)
    {
        switch (eve)
        {
            case GizmoEvent.Update:
                if (!exploded && !Gridv2.Grid.RunningEvent && !Gridv2.Grid.IsDirty)
                {
                    Defines.DecrementGizmo(ID);
                    exploded = true;
                    List<Block> all = new List<Block>();
                    for (int i = 0; i < Gridv2.Grid.GRID_WIDTH; i++)
                    {
                        for (int j = 0; j < Gridv2.Grid.GRID_HEIGHT; j++)
                        {
                            Block b = Gridv2.Grid.GetBlock(i, j, Gridv2.Grid.BlockReturn.GameBlock);
                            // Looser than BombGenerator's filter: objective and special blocks may
                            // be candidates here, with flickering, bomb and multiplied blocks
                            // rejected during the draw.
                            if (b && b.Type != BlockType.Black && b.Lives <= 1)
                                all.Add(b);
                        }
                    }
                    int count = 3;
                    if (count > all.Count)
                        count = all.Count;
                    List<UnityEngine.Vector2> poss = new List<UnityEngine.Vector2>();
                    for (int i = 0; i < count; i++)
                    {
                        if (all.Count == 0)
                            break;
                        Block b = all[UnityEngine.Random.Range(0, all.Count)];
                        // A rejected draw leaves the list without using up a pick, so three
                        // positions come back while enough blocks pass.
                        all.Remove(b);
                        if (!b.IsFlicker && !b.IsBomb && b.Multiplier == 1)
                            poss.Add(new UnityEngine.Vector2(b.Pos_X, b.Pos_Y));
                        else
                            i--;
                    }
                    // The collected positions, up to three, go to a GizmoSpecialCreator grid
                    // event.
                    Gridv2.Grid.AddEvent(new Gridv2.GridEvents.GizmoSpecialCreator(poss));
                }
                break;
        }
    }
}
public class Donuts : Gizmo
{
    bool exploded;
    public override int ID
    {
        get
        {
            return 9;
        }
    }

    public override Gizmo Create()
    {
        return new Donuts();
    }

    public override string Name
    {
        get
        {
            return "";
        }
    }

    public override void RunEventInt(GizmoEvent eve, object o)
    {
        switch (eve)
        {
            case GizmoEvent.Update:
                // Unlike the generators above, only RunningEvent is checked, not IsDirty.
                if (!exploded && !Gridv2.Grid.RunningEvent)
                {
                    Defines.DecrementGizmo(ID);
                    exploded = true;
                    Gridv2.Grid.AddEvent(new Gridv2.GridEvents.Donuts());
                }
                break;

        }
    }
}
public class RainbowGenerator : Gizmo
{
    bool exploded;
    public override int ID
    {
        get
        {
            return 10;
        }
    }

    public override Gizmo Create()
    {
        return new RainbowGenerator();
    }

    public override string Name
    {
        get
        {
            return "Rainbows";
        }
    }

    public override void RunEventInt(GizmoEvent eve, object o)
    {
        switch (eve)
        {
            // NewGizmo only registers the name in ActiveGizmos; the chance change and the gizmo
            // decrement wait for the first Update.
            case GizmoEvent.NewGizmo:
                Debug.LogError(Name);
                if (!Spawner.ActiveGizmos.Contains(Name))
                    Spawner.ActiveGizmos.Add(Name);
                break;
            case GizmoEvent.Update:
                if (!exploded)
                {
                    exploded = true;
                    Defines.DecrementGizmo(ID);
                    // Doubles RainbowChanceMult on Spawner; this class does not reset it.
                    Spawner.RainbowChanceMult = 2;
                }
                break;
        }
    }
}
public class MarshmallowNegator : Gizmo
{
    bool exploded;
    public override int ID
    {
        get
        {
            return 11;
        }
    }

    public override Gizmo Create()
    {
        return new MarshmallowNegator();
    }

    public override string Name
    {
        get
        {
            return "Muncher";
        }
    }

    public override void RunEventInt(GizmoEvent eve, object o)
    {
        switch (eve)
        {
            // Registers the name once in ActiveGizmos; the effect itself is applied on the first
            // Update.
            case GizmoEvent.NewGizmo:
                Debug.LogError(Name);
                if (!Spawner.ActiveGizmos.Contains(Name))
                    Spawner.ActiveGizmos.Add(Name);
                break;
            case GizmoEvent.Update:
                if (!exploded)
                {
                    exploded = true;
                    Defines.DecrementGizmo(ID);
                    // Halves MarshmallowChanceMult on Spawner; this class does not reset it.
                    Spawner.MarshmallowChanceMult = 0.5f;
                }
                break;
        }
    }
}
