/*
 * Holds the data for one match: its blocks, its colour and any extra score arguments. specialType
 * defaults to 1 and vert to false. When the match is longer than Grid.MINIMUM_COMBO,
 * MatchEvent.FindSpecialBlock is asked which block should be transformed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gridv2.GridEvents
{
    public class MatchEventData
    {
        public List<Block> Blocks;
        public BlockType MatchColor;
        public object[] scoreinfo;
        public Block TransformBlock;
        public int specialType;
        public bool vert;

        public MatchEventData(List<Block> Blocks, BlockType MatchColor, params object[] scoreinfo)
        {
            this.scoreinfo = scoreinfo;
            this.Blocks = Blocks;
            this.MatchColor = MatchColor;
            TransformBlock = null;
            specialType = 1;
            vert = false;
            if (Blocks.Count > Grid.MINIMUM_COMBO)
            {
                // The other fields are assigned first, so FindSpecialBlock sees the blocks and
                // colour when it receives this object.
                TransformBlock = MatchEvent.FindSpecialBlock(this);
            }
        }
    }
}
