/*
 * Holds a saved game (its type, id, challenge type, a match counter, saved blocks and player
 * results) and converts it to and from a dictionary. Serialize puts the SavedBlocks and PlayerInfo
 * lists into the dictionary as they are. Deserialize expects List<object> entries and rebuilds
 * each element through BlockSerialized.Deserialize or PlayerInfo.Deserialize. Copy and RemoveSB
 * build new lists that share the same element objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gridv2 
{
    public class GameData : iJSON 
	{
        public bool IsEmpty 
		{
			// True only when the match counter is 0 and there are no saved blocks; players and the
			// id are not considered.
			get{ return MatchMatches == 0 && SavedBlocks.Count == 0; }
		}

        public bool isChallenge 
		{
			get{ return ChallengeType > 0; }
		}

		public string ID 
		{
			get {return GameID;}
		}

        public GameType Type;
        public int MatchMatches;
        public int ChallengeType;

		/// <summary>
		/// "-1" marks an unset id, and generateData leaves MID out while it holds this value.
		/// </summary>
		public string GameID = "-1";

        public List<BlockSerialized> SavedBlocks = new List<BlockSerialized>();

        public List<PlayerInfo> PlayerInfo = new List<PlayerInfo>();

		public IDictionary Serialize()
		{
            Dictionary<string, object> obj = new Dictionary<string, object>();

			generateData(obj);

            return obj;
		}

		void generateData(Dictionary<string, object> obj)
		{
			if(SavedBlocks.Count > 0)
			{
				// The list object itself is stored, so the dictionary holds this instance's
				// BlockSerialized objects rather than their Serialize output.
				obj.Add("Data", SavedBlocks);
			}

			if(PlayerInfo.Count > 0)
			{
				obj.Add("PKGNum", PlayerInfo);
			}

			if(MatchMatches != 0)
			{
				obj.Add("Rank", MatchMatches);
			}

			if(Type != 0)
			{
				obj.Add("version", (int)Type);
			}

			if(GameID != "-1")
			{
				obj.Add("MID", GameID);
			}

			// Only positive values are written, matching isChallenge; a zero or negative
			// ChallengeType is dropped.
			if(ChallengeType > 0)
			{
				obj.Add("Leader_Data", ChallengeType);
			}
		}

		public void Deserialize(IDictionary obj)
		{
			if(obj == null)
			{
				return;
			}

			// Both lists are cleared first so a repeated Deserialize replaces rather than appends;
			// scalar fields with no key keep their previous values.
			SavedBlocks.Clear();
			PlayerInfo.Clear();

			if(obj.Contains("Rank"))
			{
				MatchMatches = (int)obj["Rank"];
			}

			if(obj.Contains("version"))
			{
				Type = (GameType)obj["version"];
			}

			if(obj.Contains("MID"))
			{
				GameID = obj["MID"].ToString();
			}

			if(obj.Contains("Leader_Data"))
			{
				// Parsing via ToString accepts a numeric string or any boxed number, unlike the
				// direct int casts above.
				ChallengeType = int.Parse(obj["Leader_Data"].ToString());
			}
			
			if(obj.Contains("Data"))
			{
				// An entry of another list type throws on this cast; the null check below only
				// covers a stored null.
				List<object> itemObj = (List<object>)obj["Data"];

				if(itemObj != null)
				{
					foreach(object data in itemObj)
					{
						BlockSerialized block = new BlockSerialized();

						// A non-dictionary element becomes null here, and
						// BlockSerialized.Deserialize then throws when it calls Contains.
						block.Deserialize(data as IDictionary);

						SavedBlocks.Add(block);
					}
				}
			}

			if(obj.Contains("PKGNum"))
			{
				List<object> itemObj = (List<object>)obj["PKGNum"];
				
				if(itemObj != null)
				{
					foreach(object data in itemObj)
					{
						PlayerInfo info = new PlayerInfo();						

						info.Deserialize(data as IDictionary);
						
						PlayerInfo.Add(info);
					}
				}
			}
		}

		/// <summary>
		/// The copy keeps MatchMatches at 0 and gets new lists holding the same elements, so
		/// editing a block through one instance shows in the other.
		/// </summary>
		public static GameData Copy(GameData tocopy)
		{
			GameData toreturn = new GameData();

			toreturn.GameID = tocopy.GameID;
			toreturn.Type = tocopy.Type;
			toreturn.ChallengeType = tocopy.ChallengeType;
			
			toreturn.PlayerInfo = new List<PlayerInfo>();
			toreturn.PlayerInfo.AddRange(tocopy.PlayerInfo);
			
			toreturn.SavedBlocks = new List<BlockSerialized>();
			toreturn.SavedBlocks.AddRange(tocopy.SavedBlocks);
			
			return toreturn;
		}

		internal GameData RemoveSB()
		{
			// Copy gives the result its own list, so clearing it leaves this instance's
			// SavedBlocks untouched.
			GameData toreturn = GameData.Copy(this);
			toreturn.SavedBlocks.Clear();
			return toreturn;
		}
	}
}
