/*
 * Orders blocks by Manhattan distance from the shared static MidPoint, with nulls first. MidPoint
 * must be set before sorting, since every instance reads it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Gridv2
{
    public class SortBydistance : IComparer<Block>
    {
        public static Vector2 MidPoint;

        public SortBydistance()
        {
        }

        public int Compare(Block x, Block y)
        {
            if (x == null)
            {
                if (y == null)
                    return 0;
                return -1;
            }


            if (y == null)
            {
                return 1;
            }


            // With MidPoint (2,5), a block at (4,3) scores 2+2 = 4.
            float xDistance = Mathf.Abs(x.Pos_X - MidPoint.x) + Mathf.Abs(x.Pos_Y - MidPoint.y);
            float yDistance = Mathf.Abs(y.Pos_X - MidPoint.x) + Mathf.Abs(y.Pos_Y - MidPoint.y);
            return xDistance.CompareTo(yDistance);
        }

    }
}
