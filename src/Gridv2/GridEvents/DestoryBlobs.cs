/*
 * Scans every grid cell for rock blocks, picks up to five of them at random, and schedules their
 * destruction. Each pick is staggered 0.1 s after the previous one. For each pick it queues a
 * sound and a particle lasting TotalTime at the pick's time, then a Grid.DestroyBlockImmediate
 * call 1.5 s later. A closing wait keeps the event alive until the last particle ends. The
 * constructor claims all columns. GetPos is a separate static helper that snaps a position to the
 * lower-left or upper-right corner of the grid.
 */
using System.Collections.Generic;
using UnityEngine;

using Gridv2;
using Gridv2.GridEvents;

namespace Gridv2.GridEvents
{
    public class DestoryBlobs : GridEvent
    {
        public DestoryBlobs()
        {
            ClaimedColumns = AllColumns;
        }
        public override void CreateEvents()
        {
            List<Block> Blocks = new List<Block>();

            for (int i = 0; i < Grid.GRID_WIDTH; i++)
            {
                for (int j = 0; j < Grid.GRID_HEIGHT; j++)
                {
                    Block b = Grid.GetBlock(i, j, Grid.BlockReturn.GameBlock);
                    if (b != null)
                    {
                        if (b.IsRock)
                        {
                            Blocks.Add(b);
                        }
                    }
                }
            }

            // With no rock on the board nothing is destroyed and the event only waits.
            Block rock = null;
            // With 3 rocks this gives 3 picks; with 12 rocks it gives 5.
            int MAXComboNumber = Mathf.Min(5, Blocks.Count);
            float Time = 0;
            float TotalTime = 3.5f;

            for (int i = 0; i < MAXComboNumber; i++)
            {
                rock = Blocks[Random.Range(0, Blocks.Count)];
                // Removing the chosen rock stops it from being picked twice.
                Blocks.Remove(rock);
                
                AE(new TimedEventCall(Time + 0, TimedEventCall.DefaultCreateAudio,"Roaster"));
                AE(new TimedEventCall(Time + 0, TimedEventCall.DefaultCreateParticle, TotalTime, "Roaster", rock));
                AE(new TimedEventCall(Time + 1.5f, delegate (object[] args) { Block b = (Block)args[0]; Grid.DestroyBlockImmediate(b); }, rock));

                Time += 0.1f;
            }
            // With five picks Time ends at 0.5, so the wait is 3.5 + 0.5 - 0.1 = 3.9 s. That is
            // exactly when the particle started for the last rock at 0.4 s finishes.
            AE(new TimedEvent(TotalTime + Time - 0.1f));
            base.CreateEvents();
        }

        
        /// <summary>
        /// Normalises x by GRID_WIDTH and y by GRID_HEIGHT - 1, then averages the two. An average
        /// above 0.5 returns (GRID_WIDTH - 0.5, GRID_HEIGHT - 1.5), below 0.5 returns (-0.5, -0.5),
        /// and exactly 0.5 is a coin flip. On a 9-wide, 10-high grid, (6,7) gives 0.67 and 0.78, so
        /// it returns (8.5, 8.5).
        /// </summary>
        static public Vector3 GetPos(Vector3 pos)
        {
            Vector3 corner = new Vector3(Grid.GRID_WIDTH, Grid.GRID_HEIGHT - 1, 0);
            Vector3 normalized = Vector3.zero;
            normalized.x = pos.x / corner.x;
            normalized.y = pos.y / corner.y;
            corner.x  -= 0.5f;
            corner.y  -= 0.5f;
            
            float mean = (normalized.x + normalized.y) / 2;
            if (mean > 0.5f)
            {
                return corner;
            }
            else if(mean < .5f)
            {
                return new Vector3(-0.5f, -0.5f, 0);
            }
            else
            {
                int coin = Random.Range(0, 2);
                if(coin > 0)
                {
                    return corner;
                }
                else
                {
                    return new Vector3(-0.5f, -0.5f, 0);
                }
            }
        }
    }
}
