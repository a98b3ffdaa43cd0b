/*
 * Holds the mutable counters and multipliers for one game. Two private dictionaries count
 * occurrences, one keyed by marshmallow life amount and one by grid event tracking ID; their
 * getters return 0 for keys never counted.
 */
using System.Collections.Generic;

namespace Gridv2
{
    public class GridInstanceVars
    {
        public float ScoreMult = 1f;

        public float TimePlayed = 0;
        public float FullTimePlayed = 0;

        /// <summary>
        /// Each instance starts from the Grid constant, so changes affect only this game.
        /// </summary>
        public float PressureMax = Grid.PRESSURE_MAX;
        public float PressureReleased = 0f;

        public int lastClearBonus = 1000;
        public int SpecialSpawned = 0;
        public int InkyDestroyed = 0;
        public int[] AchieveCounter = new int[10];
        public int CreatedGame = 0;

        /// <summary>
        /// Ten entries, with the first seven 0 and the last three 1. Index 9 feeds bomb scoring,
        /// where 1 gives 35 points per block.
        /// </summary>
        public float[] AchieveMult = new float[]
        {
            0, 0, 0, 0, 0, 0, 0,
            1, 1, 1
        };

        public float ExperienceMult = 1;
        public int[] BlockCounter = new int[7];

        private Dictionary<int, int> MarshmallowInfo = new Dictionary<int, int>();
        private Dictionary<int, int> GridEventInfo = new Dictionary<int, int>();



        public int GetMarshmallowCount(int LifeAmount)
        {
            if (MarshmallowInfo.ContainsKey(LifeAmount))
                return MarshmallowInfo[LifeAmount];
            return 0;
        }

        public void IncrementMarshmallowAmount(int LifeAmount)
        {
            // The first increment for a key adds it with 1; later increments add one each time.
            if (MarshmallowInfo.ContainsKey(LifeAmount))
                MarshmallowInfo[LifeAmount]++;
            else
                MarshmallowInfo.Add(LifeAmount, 1);
        }

        public int GetTrackingGridEvent(int TrackingID)
        {
            if (GridEventInfo.ContainsKey(TrackingID))
                return GridEventInfo[TrackingID];
            return 0;
        }
        public void AddTrackingGridEvent(int TrackingID)
        {
            if (GridEventInfo.ContainsKey(TrackingID))
                GridEventInfo[TrackingID]++;
            else
                GridEventInfo.Add(TrackingID, 1);
        }
    }
}
