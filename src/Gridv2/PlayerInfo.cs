/*
 * Records one player's result (score, crystals earned, gizmo ids, a match count and seconds
 * played, identified by MID) and maps it to and from a dictionary. GameData keeps these in its
 * PlayerInfo list and rebuilds them on load. Serialize always writes MID and writes other fields
 * only when nonzero or non-empty; Deserialize keeps current values for missing keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gridv2 {
	public class PlayerInfo : iJSON
	{
		public List<int> GizmoIds = new List<int>();
		public int score;
		public int crystalEarned;
		/// <summary>
		/// Starts empty rather than null, so Serialize writes an empty string for an unset id.
		/// </summary>
		public string MID = string.Empty;
		public int MatchCount;
		public int SecondsPlayed;
		

		public string ID 
		{
			get {return MID;}
		}

		public IDictionary Serialize()
		{
			Dictionary<string, object> obj = new Dictionary<string, object>();

			generateData(obj);
			
			return obj;
		}
		
		void generateData(Dictionary<string, object> obj)
		{
			if(crystalEarned != 0)
			{
				obj.Add("version", crystalEarned);
			}
			
			if(score != 0)
			{
				obj.Add("PKGNum", score);
			}
			
			obj.Add("MID", MID);
			
			if(GizmoIds.Count != 0)
			{
				// The GizmoIds list itself is stored, so later changes to it show through the
				// returned dictionary.
				obj.Add("Ops", GizmoIds);
			}

			if(MatchCount != 0)
			{
				obj.Add("Data", MatchCount);
			}

			if(SecondsPlayed != 0)
			{
				obj.Add("FBID", SecondsPlayed);
			}
		}

		public void Deserialize(IDictionary obj)
		{			
			if(obj.Contains("MID"))
			{
				// A non-string value throws on this cast; a stored null stays null.
				MID = (string)obj["MID"];
			}
			
			if(obj.Contains("PKGNum"))
			{
				score = (int)obj["PKGNum"];
			}
			
			if(obj.Contains("version"))
			{
				crystalEarned = (int)obj["version"];
			}

			if(obj.Contains("Ops"))
			{
				// Clearing first makes the stored ids replace the old ones; for example, a stored
				// list [3, 7] leaves GizmoIds as {3, 7} whatever it held before.
				GizmoIds.Clear();
				// A stored null passes this cast, and idlist.Count then throws; each element must
				// be a boxed int.
				IList idlist = ((IList)obj["Ops"]);
				
				for(int i = 0; i < idlist.Count ; i++)
				{
					GizmoIds.Add((int)idlist[i]);
				}
			}
			
			if(obj.Contains("Data"))
			{
				MatchCount = (int)obj["Data"];
			}

			if(obj.Contains("FBID"))
			{
				SecondsPlayed = (int)obj["FBID"];
			}

		}
	}
}
