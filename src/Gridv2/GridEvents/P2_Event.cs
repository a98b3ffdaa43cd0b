/*
 * Handles a type-2 special: a 3x3 blast around the block followed by a vertical line clear, all on
 * a fixed timeline. The constructor remembers the block's position and claims its column plus both
 * neighbours; IsValid rejects the event once the block has moved or been disposed. EventExplode
 * schedules the blast through an event's TimedEventCalls, while Explode performs a 3x3 blast at
 * once from a TimedEventCall argument array.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gridv2{
namespace GridEvents
{
    public class P2_Event : GridEvent
    {
        Block Special;
        Vector2 CachedPos;
        public P2_Event(Block special)
        {
            Special = special;
            CachedPos = special.transform.position;
            ClaimedColumns = new List<int>{Special.Pos_X - 1, Special.Pos_X, Special.Pos_X + 1};
        }
        public override int TrackingID{ get{ return 2;}}
        //the block has to stay itself for this to trigger
        public override bool IsValid()
        {
            // Compares against the position captured at construction, so any movement of the block
            // since then cancels the event.
            return (Vector2)Special.transform.position == CachedPos && !Special.Disposed;
        }

        public override void CreateEvents()
        {
            // Random.Range on ints excludes the upper bound, so this picks 0 or 1, one of two
            // sounds.
            int AudioPick = Random.Range(0, 2);
            if(AudioPick == 0)
                AudioLibrary.CreateAudio("Special2Match");
            else
                AudioLibrary.CreateAudio("Special2Match2");
            AE(new TimedEventCall(0.0f, TimedEventCall.DefaultCreateParticle, 2.0f, "SpecialMatch", Special));
            AE(new TimedEventCall(0.25f, TimedEventCall.DefaultCreateParticle, 2.0f, "SpecialBomb", Special));
            // Blast lands at 0.45, after the bomb particle at 0.25; the vertical line clear
            // follows at 0.5.
            EventExplode(this, Special.Pos_X, Special.Pos_Y, 0.25f + 0.2f);
            AE(new TimedEventCall(0.5f, TimedEventCall.DefaultCreateParticle, 2.0f, "P1_Vert", Special));
            AddEvent(P1_Event.Vert(Special, 0.5f));
            AE(new TimedEventCall(LastEventTime + 0.1f, TimedEventCall.DefaultScoreAddType, ScoreType.P2, (Vector2)Special.transform.position, Special._BaseColor, new float[]{Special.Multiplier}));
            base.CreateEvents();
        }
        public static void EventExplode(GridEvent e, int sx, int sy, float Base = 0.0f, BlockType SplatType = BlockType.Rainbow)
        {
            for(int x = sx - 1; x <= sx +1; x++)
            for(int y = sy -1; y <= sy +1; y++)
            {
                Block b = Grid.GetBlock(x, y, Grid.BlockReturn.GameBlock);
                if(b == null)
                {
                    // Empty cells in the 3x3 still get a splat lookup at the blast time.
                    e.AE(new TimedEventCall(Base, TimedEventCall.DefaultFindSplat, x, y, SplatType));
                    continue;
                }
                if(b.Lives > 0)
                {
                    b.DecrementLife();
                    if(b.Lives < 1)
                    {
                        b.DestroyedByEvent = true;
                        if(b.Decoration == null)
                            e.AE(new TimedEventCall(Base, TimedEventCall.DefaultCreateParticle, 2.0f, "Match", b));
                    }
                    // Blocks already at zero lives are not hit again but still reach the scoring
                    // step below.
                    e.AE(new TimedEventCall(Base, MatchEvent.MatchBlock, b, b.Type, true));
                }
                //Scoring
                int EventScore = (int)(35.0f * Grid.CurrentVars.AchieveMult[9]);
                // The score is truncated to int, so a small multiplier drops it: 35 * 0.02 = 0.7
                // becomes 0 and nothing is scheduled.
                if(EventScore != 0)
                {
                    e.AE(new TimedEventCall(Base + 0.55f, TimedEventCall.DefaultScoreAddType, ScoreType.IndividualPlus, (Vector2)b.transform.position, b.BaseColor, new float[]{b.Multiplier}));
                }
            }
        }
        //EXPLOSIONS EXPLODE IN 3x3 box around
        public static void Explode(object[] args)
        {
            int sx = (int)args[0];
            int sy = (int)args[1];
            BlockType t = (BlockType)args[2];
            for(int x = sx - 1; x <= sx +1; x++)
            for(int y = sy -1; y <= sy +1; y++)
            {
                Block b = Grid.GetBlock(x, y, Grid.BlockReturn.GameBlock);
                if(b == null)
                    continue;
                // Skips blocks another event has already killed, so they are not destroyed twice.
                if(b.DestroyedByEvent) continue;
                Grid.DestoryBlock(b, false, null, 0.0f);
                if(t != BlockType.None)
                    GridBonus.SearchAndUse(b.Pos_X, b.Pos_Y, t, 0.5f);

                //Scoring
                int EventScore = (int)(35 * Grid.CurrentVars.AchieveMult[9]);
                if(EventScore != 0)
                {
                    Color c = Color.white;
                    // Types with no colour entry fall back to white for the score popup.
                    if(Block.TypeToColor.ContainsKey(b.Type))
                        c = Block.TypeToColor[b.Type];
                    Spawner.AddScore(ScoreType.IndividualPlus, new Vector3(b.Pos_X, b.Pos_Y, -4.0f), 0.5f, c, true, new float[]{Grid.CurrentVars.AchieveMult[9], b.Multiplier});
                }
            }
        }
    }
}
}
