/*
 * Converts a saved grid (level, score, game state, friend fields, condition data and blocks) to
 * and from a string-keyed dictionary for the iJSON interface.
 */
using System.Collections;
using System.Collections.Generic;

namespace Gridv2
{
    public class GridSer : iJSON
    {
        public int Level;
        public int Score;
        public int GameState;
        public List<BlockSerialized> Blocks = new List<BlockSerialized>();
        public string PlayingForFriend = string.Empty;
        public string PFFID = string.Empty;
        public IDictionary ConditionData = new Hashtable();


        public IDictionary Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            // The Blocks key is left out when there are no blocks; Deserialize treats it as
            // optional.
            if (Blocks.Count > 0)
                dic.Add("Blocks", Blocks);

            dic.Add("Level", Level);
            dic.Add("Score", Score);
            dic.Add("ConditionData", ConditionData);
            dic.Add("PFF", PlayingForFriend);
            dic.Add("PFFID", PFFID);
            dic.Add("GS", GameState);

            return dic;
        }
        public void Deserialize(IDictionary obj)
        {
            // Null input leaves every field unchanged.
            if (obj == null)
                return;

            // Blocks is cleared first, so repeated calls replace the list instead of appending.
            // Level, Score and GS are unboxed as int, and PFFID, PFF and ConditionData are cast
            // directly, so they must be present with those types.
            Blocks.Clear();
            Level = (int)obj["Level"];
            Score = (int)obj["Score"];
            PFFID = (string)obj["PFFID"];
            ConditionData = (IDictionary)obj["ConditionData"];

            if (obj.Contains("Blocks"))
                if ((List<object>)obj["Blocks"] != null)
                    foreach (object entry in (List<object>)obj["Blocks"])
                    {
                        BlockSerialized ser = new BlockSerialized();
                        ser.Deserialize(entry as IDictionary);
                        Blocks.Add(ser);
                    }

            PlayingForFriend = (string)obj["PFF"];
            GameState = (int)obj["GS"];

        }

    }
}
