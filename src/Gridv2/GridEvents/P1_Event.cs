/*
 * Clears a whole row or column from a line-clear special block. The constructor records the
 * special, its direction and its position when queued; IsValid later drops the event if that block
 * has moved or been disposed. CreateEvents plays a random sound, queues particles, adds the sweep
 * built by Horz or Vert, then adds the P1 score. The static Horz and Vert builders return a
 * LinkedList of TimedEvents that sweeps outward in both directions from a start cell, and other
 * events call them too. Lives are decremented while the list is built, so later builders in the
 * same frame already see the reduced counts.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gridv2{
namespace GridEvents
{
    public class P1_Event : GridEvent
    {
        Block Special;
        bool vert;
        Vector2 CachedPos;
        public P1_Event(Block special, bool vert)
        {
            Special = special;
            this.vert = vert;
            // Low priority, and a horizontal clear claims every column because it touches them
            // all.
            Priority = -100;
            // The position is kept as a Vector2 and compared in IsValid, so only x and y matter
            // and a change in depth does not cancel the event.
            CachedPos = special.transform.position;
            if(vert)
                ClaimedColumns = new List<int>{Special.Pos_X};
            else
                ClaimedColumns = AllColumns;
        }
        /// <summary>
        /// Returns the constant 1 for every P1_Event.
        /// </summary>
        public override int TrackingID{ get{ return 1;}}
        /// <summary>
        /// The event is dropped if the special has moved or been disposed since it was queued.
        /// </summary>
        public override bool IsValid()
        {
            return (Vector2)Special.transform.position == CachedPos && !Special.Disposed;
        }

        public override void CreateEvents()
        {
            // Random.Range with int arguments excludes the upper bound, so this gives 0 or 1 with
            // equal odds.
            int AudioPick = Random.Range(0, 2);
            if(AudioPick == 0)
                AudioLibrary.CreateAudio("Special1Match");
            else
                AudioLibrary.CreateAudio("Special1Match2");
            AE(new TimedEventCall(0.0f, TimedEventCall.DefaultCreateParticle, 2.0f, "SpecialMatch", Special));
            // Horz and Vert add their own 0.25 s to Base, so the directional particle shows at
            // 0.25 s and the first block is hit at 0.5 s.
            float Base = 0.25f;
            if(!vert)
            {
                AE(new TimedEventCall(Base, TimedEventCall.DefaultCreateParticle, 2.0f, "P1_Horz", Special));
                Horz(this, Special, Base);
            }
            else
            {
                AE(new TimedEventCall(Base, TimedEventCall.DefaultCreateParticle, 2.0f, "P1_Vert", Special));
                Vert(this, Special, Base);
            }
                
            
            // Scheduled 0.1 s after the latest queued call, so the score pops after the last block
            // of the sweep has been hit. The position is read now, when the events are built, not
            // when the call runs.
            AE(new TimedEventCall(LastEventTime + 0.1f, TimedEventCall.DefaultScoreAddType, ScoreType.P1, (Vector2)Special.transform.position, Special._BaseColor, new float[]{Special.Multiplier}));
            base.CreateEvents();
        }
        public static void Horz(GridEvent Event, Block special, float Base = 0.0f, int y = -1)
        {
            // -1 means "use the special's row"; any other value sweeps that row, still starting
            // from the special's column.
            if(y == -1)
                y = special.Pos_Y;
            Event.AddEvent(Horz(special.Pos_X, y, Base));        
        }
        public static void Horz(GridEvent Event, int x, int y, float Base = 0.0f)
        {
            Event.AddEvent(Horz(x, y, Base));        
        }
        public static LinkedList<TimedEvent> Horz(Block Special, float Base = 0.0f)
        {
            return Horz(Special.Pos_X, Special.Pos_Y, Base);
        }
        /// <summary>
        /// Parameter x is the column and y the row; blocks are hit outward from x, 0.05 s apart,
        /// starting 0.25 s after Base.
        /// </summary>
        public static LinkedList<TimedEvent> Horz(int x, int y, float Base = 0.0f)
        {
            Block b;
            LinkedList<TimedEvent> Events = new LinkedList<TimedEvent>();
            // Time is the gap between hits and step counts the blocks hit so far in one direction,
            // so hitTime = Base + 0.25 + 0.05 * step.
            float Time = 0.05f;
            Base += 0.25f;
            int step = 0;
            // The start cell is visited by both sweeps; the DestroyedByEvent check stops it from
            // being cleared twice once its last life goes.
            for(int i = x; i >= 0; i--)
            {
                b = Grid.GetBlock(i, y, Grid.BlockReturn.GameBlock);
                // Example: with Base 0.25 from CreateEvents, three blocks to the left of and
                // including x are hit at 0.5, 0.55 and 0.6 s.
                float hitTime = (Time * step) + Base;
                if(b == null)
                {
                    // An empty cell still gets a splat, but it does not advance the stagger
                    // counter.
                    Events.AddLast(new TimedEventCall(hitTime, TimedEventCall.DefaultFindSplat, i, y, BlockType.Rainbow));
                    continue;
                }
                // Already-claimed blocks are skipped without advancing step, so the next block
                // takes their time slot.
                if(b.DestroyedByEvent)
                    continue;
                if(b.Lives > 0)
                {
                    b.DecrementLife();
                    if(b.Lives < 1)
                    {
                        b.DestroyedByEvent = true;
                        // The start cell and decorated blocks get no "Match" particle here.
                        if(i != x && b.Decoration == null)
                            Events.AddLast(new TimedEventCall(hitTime, TimedEventCall.DefaultCreateParticle, 2.0f, "Match", b));
                    }
                    // No match size is passed, so MatchBlock runs its bonus search without the
                    // combo flag; the true argument asks for the destroy animation.
                    Events.AddLast(new TimedEventCall(hitTime, MatchEvent.MatchBlock, b, b.Type, true));
                }
                // The start cell's search is left to the right-hand sweep.
                else if(i != x)
                {
                    // The loop variable is shared by every iteration, so it is copied into cx
                    // before the lambda captures it; without the copy every search would use the
                    // value i has after the loop ends. cb is copied the same way because b is
                    // reassigned each pass.
                    int cx = i;
                    Block cb = b;
                    Events.AddLast(new TimedEventCall(hitTime, args => {GridBonus.SearchAndUse(cx, y, cb.Type, 0.0f);}));
                }
                step++;
            }
            // Resetting step makes the right-hand sweep start at the same time as the left-hand
            // one, so the line spreads out evenly from x.
            step = 0;
            // Runs to GRID_WIDTH - 1, the last column on the board.
            for(int i = x; i < Grid.GRID_WIDTH; i++)
            {
                b = Grid.GetBlock(i, y, Grid.BlockReturn.GameBlock);
                float hitTime = (Time * step) + Base;
                if(b == null)
                {
                    Events.AddLast(new TimedEventCall(hitTime, TimedEventCall.DefaultFindSplat, i, y, BlockType.Rainbow));
                    continue;
                }
                if(b.DestroyedByEvent)
                    continue;
                if(b.Lives > 0)
                {
                    b.DecrementLife();
                    if(b.Lives < 1)
                    {
                        b.DestroyedByEvent = true;
                        if(i != x && b.Decoration == null)
                            Events.AddLast(new TimedEventCall(hitTime, TimedEventCall.DefaultCreateParticle, 2.0f, "Match", b));
                    }
                    Events.AddLast(new TimedEventCall(hitTime, MatchEvent.MatchBlock, b, b.Type, true));
                }
                else
                {
                    int cx = i;
                    Block cb = b;
                    Events.AddLast(new TimedEventCall(hitTime, args => {GridBonus.SearchAndUse(cx, y, cb.Type, 0.0f);}));
                }
                step++;
            }
            return Events;
        }

        public static void Vert(GridEvent Event, Block special, float Base = 0.0f, int x = -1)
        {
            if(x == -1)
                x = special.Pos_X;
            // The x argument picks the column, but the sweep still starts at the special's row,
            // Special.Pos_Y, rather than a row given by the caller.
            Event.AddEvent(Vert(special, x, Base));
        }
        public static LinkedList<TimedEvent> Vert(Block Special, float Base = 0.0f)
        {
            return Vert(Special, Special.Pos_X, Base);
        }
        public static LinkedList<TimedEvent> Vert(Block Special, int x, float Base = 0.0f)
        {
            Block b;
            //vertical
            LinkedList<TimedEvent> Events = new LinkedList<TimedEvent>();
            float Time = 0.05f;
            Base += 0.25f;
            int step = 0;
            // Sweeps up and down from the special's row in column x, with the same 0.05 s stagger
            // as Horz.
            for(int i = Special.Pos_Y; i >= 0; i--)
            {
                b = Grid.GetBlock(x, i, Grid.BlockReturn.GameBlock);
                float hitTime = (Time * step) + Base;
                if(b == null)
                {
                    Events.AddLast(new TimedEventCall(hitTime, TimedEventCall.DefaultFindSplat, x, i, BlockType.Rainbow));
                    continue;
                }
                if(b.DestroyedByEvent)
                    continue;
                if(b.Lives > 0)
                {
                    b.DecrementLife();
                    if(b.Lives < 1)
                    {
                        b.DestroyedByEvent = true;
                        // This start-cell test compares rows only, so when x differs from the
                        // special's column, the cell in the special's row also gets no particle.
                        if(i != Special.Pos_Y && b.Decoration == null)
                            Events.AddLast(new TimedEventCall(hitTime, TimedEventCall.DefaultCreateParticle, 2.0f, "Match", b));
                    }
                    Events.AddLast(new TimedEventCall(hitTime, MatchEvent.MatchBlock, b, b.Type, true));
                }
                else
                {
                    int cy = i;
                    Block cb = b;
                    Events.AddLast(new TimedEventCall(hitTime, args => {GridBonus.SearchAndUse(x, cy, cb.Type, 0.0f);}));
                }
                step++;
            }
            step = 0;
            // Runs to GRID_HEIGHT - 1, the top row, restarting the stagger so the upward and
            // downward sweeps run in step.
            for(int i = Special.Pos_Y; i < Grid.GRID_HEIGHT; i++)
            {
                b = Grid.GetBlock(x, i, Grid.BlockReturn.GameBlock);
                float hitTime = (Time * step) + Base;
                if(b == null)
                {
                    Events.AddLast(new TimedEventCall(hitTime, TimedEventCall.DefaultFindSplat, x, i, BlockType.Rainbow));
                    continue;
                }
                if(b.DestroyedByEvent)
                    continue;
                if(b.Lives > 0)
                {
                    b.DecrementLife();
                    if(b.Lives < 1)
                    {
                        b.DestroyedByEvent = true;
                        if(i != Special.Pos_Y && b.Decoration == null)
                            Events.AddLast(new TimedEventCall(hitTime, TimedEventCall.DefaultCreateParticle, 2.0f, "Match", b));
                    }
                    Events.AddLast(new TimedEventCall(hitTime, MatchEvent.MatchBlock, b, b.Type, true));
                }
                // The start cell's search is left to the downward sweep.
                else if(i != Special.Pos_Y)
                {
                    // Copied for the same reason as cx in Horz: the for-loop variable would
                    // otherwise be shared by all queued searches.
                    int cy = i;
                    Block cb = b;
                    Events.AddLast(new TimedEventCall(hitTime, args => {GridBonus.SearchAndUse(x, cy, cb.Type, 0.0f);}));
                }
                step++;
            }
            return Events;
        }
    }
}
}
