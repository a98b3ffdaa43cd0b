/*
 * Carries a gift's store id, sender id and gift id and maps them to and from a Hashtable;
 * Serialize writes all three keys every time, even when a string is null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gridv2 {
	public class GiftItem : iJSON
	{
		public string ID 
		{
			get { return GiftId; }
		}
		
		public int Storeid;
		public string FromID;
		public string GiftId;

		public IDictionary Serialize()
		{
			IDictionary toreturn = new Hashtable();

			toreturn.Add("version", Storeid);
			toreturn.Add("PKGNum", FromID);
			toreturn.Add("Data", GiftId);

			return toreturn;
		}

		public void Deserialize(IDictionary obj)
		{
			if(obj.Contains("version"))
			{
				// A stored null makes ToString throw, while a numeric string or any boxed number
				// parses.
				Storeid = int.Parse(obj["version"].ToString());
			}

			if(obj.Contains("PKGNum"))
			{
				// The ?. turns a stored null into a null FromID instead of throwing.
				FromID = obj["PKGNum"]?.ToString();
			}

			if(obj.Contains("Data"))
			{
				GiftId = obj["Data"]?.ToString();
			}
		}
	}
}
