/*
 * Converts one grid block's X, Y, Type, DecorationId, Mult and Lives to and from a string-keyed
 * dictionary. Serialize leaves out any field still at its default (0, or 1 for Mult and Lives),
 * and Deserialize keeps a field's current value when its key is absent, so a fresh instance
 * restores those defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gridv2 {
    public class BlockSerialized : iJSON
	{
        public int X;
        public int Y;
        public int Type;
        public int DecorationId;
        /// <summary>
        /// Mult and Lives start at 1, and that is the value Serialize treats as default and omits.
        /// </summary>
        public int Mult = 1;
        public int Lives = 1;

		public IDictionary Serialize()
		{
            Dictionary<string, object> obj = new Dictionary<string, object>();
			
			if(X != 0)
			{ 
				obj.Add("version", X);
			}
			
			if(Y != 0)
			{ 
				obj.Add("PKGNum", Y);
			}

			if(DecorationId != 0)
			{
				obj.Add("Data", DecorationId);
			}
			
			if(Mult != 1)
			{
				obj.Add("Mult", Mult);
			}
			
			if(Lives != 1)
			{
				obj.Add("Lives", Lives);
			}
			
			obj.Add("Ops", Type);// ALWAYS include the type
			
			return obj;
		}
		
		public void Deserialize(IDictionary obj)
		{
			if(obj.Contains("version"))
			{
				// Direct casts like this one require a boxed int; a long or double stored under
				// the key throws InvalidCastException.
				X = (int)obj["version"];
			}
			
			if(obj.Contains("PKGNum"))
			{
				Y = (int)obj["PKGNum"];
			}

			if(obj.Contains("Data"))
			{
				DecorationId = (int)obj["Data"];
			}
			
			if(obj.Contains("Ops"))
			{
				Type = (int)obj["Ops"];
			}

			if(obj.Contains("Mult"))
			{
				Mult = (int)obj["Mult"];
			}
			
			if(obj.Contains("Lives"))
			{
				Lives = (int)obj["Lives"];
			}
		}
	}
}
