/*
 * Each position runs four stages: the existing block plays BeGone2, a new black bomb block is
 * created there, it switches to CherryBomb2 at double speed, and finally it explodes with a
 * particle and is destroyed. The positions start one second apart, keyed by their index i.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gridv2.GridEvents
{
	public class CherryBomb : GridEvent
	{
		private List<Vector2> Positions = new List<Vector2> ();

		public CherryBomb (List<Vector2> pos) : base()
		{
			Positions = pos;
		}

		public override void CreateEvents ()
		{
			int i = 0;
			foreach (var p in Positions)
			{
				// The second position (i = 1) fires at 1.25, about 1.3833, about 1.9667 and about
				// 3.4767 seconds.
				float starttime = i + 0.25f;
				AE (new TimedEventCall (starttime, (args) => {
					var pos = (Vector2)args[0];
					// The block is looked up when the event fires, so the null check covers a cell
					// that has emptied by then.
					var block = Grid.BlockLookUp [(int)pos.x, (int)pos.y];
					if (block != null)
						block.anim.Override ("BeGone2", false);
				}, p));
				starttime += 0.13333f;
				AE (new TimedEventCall (starttime, (args) => {
					var pos = (Vector2)args[0];
					var block = Spawner.CreateBlock (BlockState.AtRest);
					block.transform.position = pos;
					block.anim.SetState ("Bomb", BlockType.Black, 1f, 0.67f, false, false);
					block.anim.Override ("LvlUnlockBerth", false);
					// The previous occupant is removed only after the new bomb block has been set
					// up at the same position.
					var old = Grid.BlockLookUp [(int)pos.x, (int)pos.y];
					if (old != null)
						Grid.DestroyBlockImmediate (old);
				}, p));
				starttime += 1.75f / 3f;
				AE (new TimedEventCall (starttime, (args) => {
					var pos = (Vector2)args[0];
					var block = Grid.BlockLookUp [(int)pos.x, (int)pos.y];
					if (block != null)
					{
						block.anim.Override ("CherryBomb2", false);
						block.anim.GetComponent<Animation> ()["CherryBomb2"].speed = 2f;
						block.anim.AnimScale = 1f;
					}
				}, p));
				starttime += 1.51f;
				// The explosion, particle and destroy steps share one start time. AE keeps them in
				// the order they are added here.
				TimedEventCall eventCall = new TimedEventCall (starttime, Bomb.BombExplode, (int)p.x, (int)p.y, BlockType.Black, 1f);
				AE (eventCall);
				AE (new TimedEventCall (starttime, TimedEventCall.DefaultCreateParticleWithColor, 2, "Bomb", Color.white, (Vector3)p));
				AE (new TimedEventCall (starttime, (args) => {
					var pos = (Vector2)args[0];
					var block = Grid.BlockLookUp [(int)pos.x, (int)pos.y];
					Grid.DestroyBlockImmediate (block);
				}, p));
				i += 1;
			}
			base.CreateEvents ();
		}
	}
}
