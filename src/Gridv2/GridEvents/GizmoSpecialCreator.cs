/*
 * Schedules SpendLeftOverLC.GetBlockandTransform for each position at 0.5, 1.0, 1.5 seconds and so
 * on. Each call gets the game block found there at build time and a 1-based index. Grid.Play is
 * called while the events are built.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gridv2.GridEvents
{
	public class GizmoSpecialCreator : GridEvent
	{
		private List<Vector2> Positions = new List<Vector2> ();

		public GizmoSpecialCreator (List<Vector2> pos) : base()
		{
			Positions = pos;
		}

		public override void CreateEvents ()
		{
			int i = 1;
			float time = 0f;
			foreach (var p in Positions) {
				AE (new TimedEventCall (time + 0.5f, SpendLeftOverLC.GetBlockandTransform, Grid.GetBlock ((int)p.x, (int)p.y, Grid.BlockReturn.GameBlock), i));
				i++;
				time += 0.5f;
			}
			Grid.Play ();
			base.CreateEvents ();
		}

		/// <summary>
		/// Expects args as a Vector2 cell and an animation name. The block is looked up when the
		/// call runs.
		/// </summary>
		public static void GetBlockandPlayanim(object[] args)
		{
			var pos = (Vector2)args[0];
			var animname = (string)args[1];
			var block = Grid.GetBlock ((int)pos.x, (int)pos.y, Grid.BlockReturn.GameBlock);
			TimedEventCall.DefaultPlayAnimation (new object[] { block, animname });
		}
	}
}
