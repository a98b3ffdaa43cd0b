/*
 * Turns one or more detected matches into a timed sequence of block kills, rock hits,
 * special-block creation and score, all stamped relative to the event's LastEventTime. The
 * constructor ranks matches by size, ensures a block chosen to become a special belongs to only
 * one match, and records those blocks so no match destroys them. CreateEvents then runs
 * AddMatchEvents once per match, in that ranked order, and appends a trailing delay.
 * FindSpecialBlock fills specialType and vert on a MatchEventData. TransformBlockToSpecial later
 * reads them, and MatchBlock is the delayed per-block kill that other events also reuse.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gridv2{
namespace GridEvents
{
    public class MatchEvent : GridEvent
    {
        public List<MatchEventData> Data;
        /// <summary>
        /// Transform blocks of every match in this event; AddMatchEvents skips them so a block
        /// being turned into a special is never destroyed by another match in the same event.
        /// </summary>
        private List<Block> Unkillable = new List<Block>();
        public MatchEvent(MatchEventData Data) : this(new List<MatchEventData>{Data})
        {
        }
        public MatchEvent(List<MatchEventData> Data)
        {
            // Largest match first, so when two matches share a transform block the bigger one
            // keeps it. This sorts the caller's list in place.
            Data.Sort((a, c) => {
                return c.Blocks.Count.CompareTo(a.Blocks.Count);
            });

            for(int i = 0; i < Data.Count; i++)
            {
                if(Data[i].TransformBlock != null)
                {
                    // Clears the shared block from every smaller match, so each transform block is
                    // added to Unkillable once and transformed once.
                    for(int j = i + 1; j < Data.Count; j++)
                    {
                        if(Data[j].TransformBlock == Data[i].TransformBlock)
                        {
                            Data[j].TransformBlock = null;
                        }
                    }
                    Unkillable.Add(Data[i].TransformBlock);
                }
            }

            this.Data = Data;
            int totalMatch = 0;
            for(int i = 0; i < Data.Count; i++)
                totalMatch += Data[i].Blocks.Count;


            // Priority is the total block count across all matches, e.g. a 5-match plus a 3-match
            // gives 8.
            Priority = totalMatch;
        }
        public static void AddMatchEvents(MatchEvent e, MatchEventData Data)
        {
            if(Data.MatchColor != BlockType.Rainbow)
                Grid.CurrentVars.AchieveCounter[Grid.BTA[Data.MatchColor]]++;
            Spawner.GameConditions.Update(ConditionType.Match, 0);
            // scoreinfo[3] carries the combo count; it is passed through Grid.UpdateCombo and
            // written back before the score call reads scoreinfo.
            int Combo = (int)Data.scoreinfo[3];
            Combo = Grid.UpdateCombo(Combo);
            Data.scoreinfo[3] = Combo;
            float LastTime = e.LastEventTime;
            // Undecorated blocks sort ahead of decorated ones, so the extra 0.1 delay for
            // decorations is added after the plain blocks are scheduled. List.Sort is unstable, so
            // order within each group is not kept.
            Data.Blocks.Sort((a, c) => {
                if(a.Decoration == null && c.Decoration == null)
                    return 0;
                if(a.Decoration == null)
                    return -1;
                if(c.Decoration == null)
                    return 1;
                return 0;
            });
            if(Data.TransformBlock != null)
            {
                Block b = Data.TransformBlock;
                // The grid position is re-read from the transform, truncated to int, and its
                // lookup slot is emptied so the block is detached from the grid until it is
                // transformed.
                b.Pos_X = (int)b.transform.position.x;
                b.Pos_Y = (int)b.transform.position.y;
                Grid.ReleasedBlocks.Add(b);
                Grid.BlockLookUp[b.Pos_X, b.Pos_Y] = null;
            }
            for(int i = 0; i < Data.Blocks.Count; i++)
            {
                Block B = Data.Blocks[i];
                if(e.Unkillable.Contains(B))
                    continue;
                if(Data.TransformBlock == B)
                    continue;
                // Only blocks still alive are hit; blocks already at zero lives still advance
                // LastTime by 0.05 below.
                if(B.Lives > 0)
                {
                    B.DecrementLife();
                    if(B.Lives < 1)
                    {
                        B.DestroyedByEvent = true;
                        if(B.Decoration == null || B.Decoration is PositionTutorialChecker)
                            e.AE(new TimedEventCall(LastTime, TimedEventCall.DefaultCreateParticle, 2.0f, "Match", B));
                    }
                    // Timing example with LastEventTime 0 and three undecorated blocks: MatchBlock
                    // calls at 0, 0.05 and 0.10, leaving LastTime at 0.15; a decorated block adds
                    // 0.1 before its own call.
                    LastTime = LastTime + (B.Decoration != null ? 0.1f : 0.0f);
                    // withAnim is false only for IndividualPlus scoring; the match size lets
                    // MatchBlock decide whether the bonus search counts as a combo.
                    e.AE(new TimedEventCall(LastTime, MatchBlock, B, Data.MatchColor, (B.scoreType != ScoreType.IndividualPlus), Data.Blocks.Count));
                    List<Block> Rocks = Grid.FindRocks(B.Pos_X, B.Pos_Y);
                    foreach(Block R in Rocks)
                    {
                        bool rockZeroOut = false;
                        if(R.Lives > 0)
                        {
                            rockZeroOut = true;
                            // Each rock that still had lives scales the match score by its
                            // multiplier, e.g. base 100 with a rock multiplier of 2 becomes 200,
                            // and two such rocks compound.
                            Data.scoreinfo[0] = (float)Data.scoreinfo[0] * R.Multiplier;
                        }
                        R.DecrementLife();
                        // The rock's destruction is scheduled only when it had lives before this
                        // hit; the flag is captured now because Lives has already been
                        // decremented.
                        e.AE(new TimedEventCall(LastTime, (args) => {
                            Block rock = (Block)args[0];
                            if((bool)args[1])
                                Grid.DestoryBlock(rock, true, null, 0.0f);
                        }, R, rockZeroOut));
                    }
                }
                LastTime = LastTime + 0.05f;
            }
            AudioLibrary.CreateAudio(Spawner.wattSounds[Random.Range(0, Spawner.wattSounds.Count)]);
            e.AE(new TimedEventCall(LastTime, args => {
                Spawner.RemovePressure(0.5f);
            }));

            
            if(Data.TransformBlock != null)
            {
                // The special appears 0.325 after the last block kill.
                LastTime = LastTime + 0.325f;
                Data.TransformBlock.Type = Data.MatchColor;
                Data.TransformBlock.BaseColor = Block.TypeToColor[Data.MatchColor];
                if(Data.MatchColor != BlockType.Rainbow)
                    Grid.CurrentVars.BlockCounter[Grid.BTA[Data.TransformBlock.Type]]++;
                e.AE(new TimedEventCall(LastTime, TransformBlockToSpecial, Data.TransformBlock, Data.specialType, Data.vert));
                e.AE(new TimedEventCall(LastTime, args => {
                    Block b = (Block)args[0];
                    BlockType t = b.Type;
                    int matchSize = (int)args[2];
                    // The bonus search runs at the transform block's own position with the new
                    // type, flagged as a combo only when the match exceeds MINIMUM_COMBO.
                    GridBonus.SearchAndUse(b.Pos_X, b.Pos_Y, t, 0.0f, matchSize > Grid.MINIMUM_COMBO);
                    Grid.MarkColumnForDirtyAtPosition(b.Pos_X, b.Pos_Y);
                }, Data.TransformBlock, Data.MatchColor, Data.Blocks.Count));
                List<Block> Rocks = Grid.FindRocks(Data.TransformBlock.Pos_X, Data.TransformBlock.Pos_Y);
                foreach(Block R in Rocks)
                {
                    bool rockZeroOut = false;
                    if(R.Lives > 0)
                    {
                        rockZeroOut = true;
                        Data.scoreinfo[0] = (float)Data.scoreinfo[0] * R.Multiplier;
                    }
                    R.DecrementLife();
                    e.AE(new TimedEventCall(LastTime, (args) => {
                        Block rock = (Block)args[0];
                        if((bool)args[1])
                            Grid.DestoryBlock(rock, true, null, 0.0f);
                    }, R, rockZeroOut));
                }
            }
            // Score is stamped 0.06 after e.LastEventTime rather than the local LastTime, and
            // reads scoreinfo after any rock multipliers have been applied.
            e.AE(new TimedEventCall(e.LastEventTime + 0.06f, TimedEventCall.DefaultScoreAddAmount, Data.scoreinfo));
        }
        public override void CreateEvents()
        {
            for(int i = 0; i < Data.Count; i++)
            {
                // Matches are handled in the constructor's size order, so the largest match's
                // blocks are scheduled first.
                Spawner.Instance.IncrementMatchCount();
                AddMatchEvents(this, Data[i]);
            }
            // Empty trailing TimedEvent that extends the event 0.25 past its last scheduled call.
            AE(new TimedEvent(LastEventTime + 0.25f));
            base.CreateEvents();
        }
        public static Block FindSpecialBlock(MatchEventData Data)
        {
            Block ret = Grid.SpecialBlockFindLogic(Data.Blocks);
            
            // For a 4-match, blocks 0 and 3 are treated as the two ends: blocks at (2,3) and (2,6)
            // give x 0 and y 3, so vert is true.
            if(Data.Blocks.Count == 4)
            {
                Data.specialType = 1;
                int x = Mathf.Abs(Data.Blocks[0].Pos_X - Data.Blocks[3].Pos_X);
                int y = Mathf.Abs(Data.Blocks[0].Pos_Y - Data.Blocks[3].Pos_Y);
                Data.vert = (x < y);
            }
            else if(Data.Blocks.Count == 5)
            {
                Data.specialType = 2;
                Data.vert = false;
            }
            else
            {
                // Every size other than 4 or 5, including 3 and 6 or more, yields type 3.
                Data.specialType = 3;
                Data.vert = false;
            }

            return ret;
        }

        public static void MatchBlock(object[] Args)
        {
            Block b = (Block)Args[0];
            BlockType type = b.Type;
            // Args[1] overrides the block's own type only when it is a BlockType; any other value
            // keeps b.Type.
            if(Args[1] is BlockType)
                type = (BlockType)Args[1];
            bool withAnim = false;
            if(Args.Length > 2)
                withAnim = (bool)Args[2];
            int matchSize = 0;
            if(Args.Length > 3)
                matchSize = (int)Args[3];
            List<Vector3> Trails = new List<Vector3>();
            if(Args.Length > 4)
                Trails = (List<Vector3>)Args[4];
            float StartingTime = 0.0f;
            if(Args.Length > 5)
                StartingTime = (float)Args[5];
            {
                b.OnMatch(type);
                if(matchSize > 0)
                {
                    // The bonus search runs only once the block has no lives left, and counts as a
                    // combo only when the match size exceeds MINIMUM_COMBO; a size of 0 never
                    // does.
                    if(b.Lives < 1)
                        GridBonus.SearchAndUse(b.Pos_X, b.Pos_Y, type, 0.0f, (matchSize > Grid.MINIMUM_COMBO));
                }
                else
                {
                    if(b.Lives < 1)
                        GridBonus.SearchAndUse(b.Pos_X, b.Pos_Y, type, 0.0f, false);
                }
                // DestoryBlock is called for every block passed in, regardless of remaining lives.
                Grid.DestoryBlock(b, withAnim, Trails, StartingTime);
            }
        }

        private static void TransformBlockToSpecial(object[] args)
        {
            Block b = (Block)args[0];
            int specialType = (int)args[1];
            bool verticle = (bool)args[2];
            // Any decoration is removed before the special is attached.
            if(b.Decoration != null)
                b.AttachDecoration(null, true);
            b.AddSpecial(specialType, verticle);
            b.anim.Override("SpecialMake", false);
        }
    }
}
}
