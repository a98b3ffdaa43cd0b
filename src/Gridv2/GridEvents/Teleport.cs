/*
 * Moves a set of blocks to random cells, running at priority 102 and claiming all columns. It
 * first counts the valid cells below the top row, then picks at most that many distinct random
 * valid cells. For each pick it schedules a departure particle at 0 and RunTele at 0.2 s. RunTele
 * releases the block and marks its old column dirty. If the destination holds a block, that block
 * loses a life and is destroyed, and the moved block is set at rest and re-added to the grid. If
 * the destination is empty, only the moved block's transform changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Gridv2.GridEvents
{
    public class Teleport : GridEvent
    {
        List<Block> Blocks = new List<Block>();
        public Teleport(List<Block> blocks)
        {
            Priority = 102;
            ClaimedColumns = AllColumns;
            Blocks = blocks;
        }
        public override void CreateEvents()
        {

            List<Vector2> AllNew = new List<Vector2>();
            int Free = 0;
            for(int x = 0; x < Grid.GRID_WIDTH; x++)
            {
                for(int y = 0; y < Grid.GRID_HEIGHT - 1; y++)
                {
                    if(IsValidSpot(x, y))
                    {
                        Free++;
                    }
                }
            }
            // When there are fewer free cells than blocks, the blocks at the end of the list get
            // no destination and stay put.
            for(int i = 0; i < Blocks.Count && i < Free; i++)
            {
                Vector2 NewSpot;
                // Keeps retrying until it finds a valid, unused cell; only as many blocks move as
                // there are valid cells, so one is always left to find.
                do
                {
                     NewSpot = new Vector2(UnityEngine.Random.Range(0, Grid.GRID_WIDTH), UnityEngine.Random.Range(0, Grid.GRID_HEIGHT - 1));
                }while(AllNew.Contains(NewSpot) || !IsValidSpot((int)NewSpot.x, (int)NewSpot.y));

                AllNew.Add(NewSpot);
            }
            // AllNew[j] is the destination for Blocks[j].
            for(int j = 0; j < AllNew.Count; j++)
            {
                AE(new TimedEventCall(0, TimedEventCall.DefaultCreateParticle, 2f, "Teleport_1", Blocks[j]));
                AE(new TimedEventCall(.2f, RunTele, Blocks[j], AllNew[j]));
            }
        }

        /// <summary>
        /// A cell is valid when it is empty, or when it holds a single-life block that is not a
        /// rock, not a blocker, and not one of the blocks being moved.
        /// </summary>
        bool IsValidSpot(int x, int y)
        {
            Block occupant = Grid.GetBlock(x, y, Grid.BlockReturn.GameBlock);
            if(occupant == null)
            {
                return true;
            }
            else if (occupant.IsRock || occupant.IsBlocker)
            {
                return false;
            }
            else if(occupant.Lives > 1)
            {
                return false;
            }
            else
            {
                if(Blocks.Contains(occupant))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

        }
        public void RunTele(object[] args)
        {
            Block block = (Block)args[0];

            // The block may have died or been disposed in the 0.2 s since scheduling; in that case
            // nothing moves.
            if(block.Lives < 1 || block.Disposed)
            {
                return;
            }

            Vector2 NewPos = (Vector2)args[1];
            Grid.ReleaseBlock(block);
            // Pos_X and Pos_Y still hold the old cell here, so it is the departure column that is
            // marked dirty.
            Grid.MarkColumnForDirtyAtPosition(block.Pos_X, block.Pos_Y);

            Block ReplaceBlock = Grid.GetBlock((int)NewPos.x, (int)NewPos.y, Grid.BlockReturn.GameBlock);
            if(ReplaceBlock != null)
            {
                ReplaceBlock.DecrementLife(1);
                Grid.DestoryBlock(ReplaceBlock, false, null, 0f);
                block.SetState(BlockState.AtRest);
                // NewPos is used directly as the world position.
                block.transform.position = NewPos;
                
                Grid.AddBlock(block);
            }
            else
            {
                // With an empty destination the block is neither set at rest nor added back to the
                // grid here.
                block.transform.position = NewPos;
            }

            TimedEventCall.DefaultCreateParticle(new object[] { 2f, "Teleport_2", block });
        }
    }
}
