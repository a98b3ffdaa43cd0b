/*
 * Holds three sequences that claim all columns. PopBlocks pops the given blocks that are still
 * alive, spacing them along JigglePartyPopulateCurve. Donuts sets multiplier 2 on up to three
 * random plain blocks, then multiplier 3 on up to two more. FillGrid removes the current piece and
 * the queue, clears black holes, and fills empty cells with random colored blocks along the same
 * curve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Gridv2.GridEvents
{
	public class PopBlocks : GridEvent
	{
		private List<Block> Mults;
		public PopBlocks(List<Block> Mults) : base()
		{
			ClaimedColumns = AllColumns;
			this.Mults = Mults;
		}

		public override void CreateEvents ()
		{
			float time = 0f;
			Block b;
			List<Block> blocks = new List<Block> ();
			// Dead blocks are dropped first, so count and progress cover live blocks only.
			for (int i = 0; i < Mults.Count; i++) {
				if (Mults [i].Lives > 0) {
					blocks.Add (Mults [i]);
				}
			}
			AnimationCurve timecurve = Spawner.Instance.JigglePartyPopulateCurve;
			// Progress is scaled to the curve's last key time. With 4 blocks and a last key at 2,
			// the curve is read at 0, 0.5, 1 and 1.5, never at the end.
			float totaltime = timecurve.keys [timecurve.keys.Length - 1].time;
			int count = blocks.Count;
			int popped = 0;
			for (int i = 0; i < blocks.Count; i++) {
				b = blocks [i];
				// Lives are removed at build time, while the visuals are scheduled for later. The
				// Lives check below sees the drained value.
				b.DecrementLife (b.Lives);
				float progress = (float)popped / (float)count;
				time = timecurve.Evaluate (progress * totaltime);
				if (b.Lives < 1)
				{
					b.DestroyedByEvent = true;

					if (b.Decoration != null) 
					{
						AE (new TimedEventCall (time, TimedEventCall.DefaultCreateParticle, 2f, "SpecialMatch", b));
					} 
					else 
					{
						AE (new TimedEventCall (time, TimedEventCall.DefaultCreateParticle, 2f, "Match", b));
						// The sound plays at build time, once for each undecorated block popped,
						// not at the scheduled time.
						AudioLibrary.CreateAudio (Spawner.wattSounds [UnityEngine.Random.Range (0, Spawner.wattSounds.Count)]);
					}
				}
				// MatchBlock is scheduled for every live block, even one that still has lives
				// after the decrement.
				AE (new TimedEventCall (time, MatchEvent.MatchBlock, b, b.Type, true));
				popped++;
			}
			base.CreateEvents ();
		}
	}

	public class Donuts : GridEvent
	{
		public Donuts() : base()
		{
			ClaimedColumns = AllColumns;
		}

		public override void CreateEvents ()
		{
			List<Block> blocks = new List<Block>();
			// Candidates are basic-colored game blocks that are not special, objective, bomb or
			// flicker, with at most one life.
			for (int x = 0; x < Grid.GRID_WIDTH; x++)
				for (int y = 0; y < Grid.GRID_HEIGHT; y++)
				{
					var b = Grid.GetBlock (x, y, Grid.BlockReturn.GameBlock);
					if (b != null && Grid.IsBasicColor(b.Type) && !b.IsSpecial && !b.IsObjective && !b.IsBomb && !b.IsFlicker && b.Lives <= 1)
						blocks.Add (b);
				}
			int doubleamount = 3;
			float time = 0f;
			// The first pass upgrades up to three blocks, each 0.2s (12/60) after the last. Each
			// block fades, then gets its multiplier 0.1333s later.
			while (blocks.Count > 0 && doubleamount > 0)
			{
				var b = blocks [UnityEngine.Random.Range (0, blocks.Count)];
				// Removing each pick means no block is chosen twice across the two passes.
				blocks.Remove (b);
				AE (new TimedEventCall (time, (args) => { var block = (Block)args[0]; block.anim.Override ("BeGone2", false); }, b));
				AE (new TimedEventCall (time + 0.1333f, (args) => { UpgradeBlock(args); }, b, 2));
				doubleamount--;
				time += 12f / 60f;
			}
			// After three picks the latest start is 0.5333, so the second pass begins there. With
			// no candidates it begins at 0.
			time = LastEventTime;
			doubleamount = 2;
			while (blocks.Count > 0 && doubleamount > 0)
			{
				var b = blocks [UnityEngine.Random.Range (0, blocks.Count)];
				blocks.Remove (b);
				AE (new TimedEventCall (time, (args) => { var block = (Block)args[0]; block.anim.Override ("BeGone2", false); }, b));
				AE (new TimedEventCall (time + 0.1333f, (args) => { UpgradeBlock(args); }, b, 3));
				doubleamount--;
				time += 12f / 60f;
			}
			base.CreateEvents ();
		}

		private void UpgradeBlock(object[] args)
		{
			Block b = (Block)args [0];
			int mult = (int)args [1] ;
			b.SetMult (mult);
		}
	}

	public class FillGrid : GridEvent
	{
		public FillGrid() : base()
		{
			ClaimedColumns = AllColumns;
		}

		public override void CreateEvents ()
		{
			// The current piece is taken out of Spawned and destroyed at once, at build time.
			if (Spawner.Instance.Current) {
				Spawner.Instance.Spawned.Remove (Spawner.Instance.Current.gameObject);
				Spawner.Instance.Current.ImmediateDestory (false);
				Spawner.Instance.Current = null;
			}
			var block = Spawner.ClearQueue ();
			AE (new TimedEventCall (0f, (args) => {
				var b = (Block)args [0];
				b.anim.Override ("BeGone2", false);
			}, block));
			AE (new TimedEventCall (0.13333f, (args) => {
				var b = (Block)args [0];
				b.DestroyImmediate ();
			}, block));
			AE (new TimedEventCall (0f, (args) => {
				if (ColorSucker.CurrentSucker != null)
					ColorSucker.CurrentSucker.Kill ();
			}));
			List<Vector2> spots = new List<Vector2> ();
			List<Vector2> blackholetargetspots = new List<Vector2> ();
			List<Block> specials = new List<Block> ();
			for (int i = 0; i < Grid.GRID_WIDTH; i++)
			{
				// The top row is excluded. Only the empty cells in blackholetargetspots are filled
				// later.
				for (int j = 0; j < Grid.GRID_HEIGHT - 1; j++)
				{
					var cell = Grid.BlockLookUp [i, j];
					if (cell == null)
					{
						spots.Add (new Vector2 (i, j));
						blackholetargetspots.Add (new Vector2 (i, j));
					}
					else
					{
						var b = Grid.GetBlock (i, j, Grid.BlockReturn.GameBlock);
						if (b != null)
						{
							if (b.IsSpecial)
								specials.Add (b);
							else if (Grid.IsBasicColor (b.Type) && !b.IsBlocker)
								spots.Add (new Vector2 (i, j));
						}
					}
				}
			}

			float start = 0f;
			bool hadholes = false;
			for (int i = 0; i < Grid.GRID_WIDTH; i++)
			{
				for (int j = 0; j < Grid.GRID_HEIGHT; j++)
				{
					// Each black hole bounces out at start and loses its collider, notifier, idle
					// particle and sound. Its grid slot is cleared, and it is returned to its pool
					// 0.5s later. Each later hole starts 0.1s after the previous one.
					if (Grid.BlackHoles [i, j]) {
						AE (new TimedEventCall (start, (a) => {
							GameObject o = Grid.BlackHoles[(int)a[0], (int)a[1]];
							TimedObject.Create(0.5f, o);
							Grid.BlackHoles[(int)a[0], (int)a[1]] = null;
							UnityEngine.Object.Destroy(o.GetComponent<Collider> ());
							UnityEngine.Object.Destroy(o.GetComponent<CollisionNotifier> ());
							UnityEngine.Object.Destroy(o.GetComponentInChildren<Animv2Base>().IdleParticle);
							UnityEngine.Object.Destroy(o.GetComponentInChildren<Animv2Base>().idleSound);
							o.GetComponentInChildren<Animv2Base>().Override("BounceOut", true);
						}, i, j));
						AE (new TimedEventCall (start + 0.5f, (a) => {
							GameObject o = (GameObject)a[0];
							OPManager.Pool [o].Destory (o);
						}, Grid.BlackHoles [i, j]));
						start += 2f / 20f;
						hadholes = true;
					}
				}
			}
			// Adds a 0.2s gap after the black holes, only when there were any.
			if (hadholes)
				start += 0.2f;
			float time;
			AnimationCurve timecurve = Spawner.Instance.JigglePartyPopulateCurve;
			float totaltime = timecurve.keys [timecurve.keys.Length - 1].time;
			int count = blackholetargetspots.Count;
			int filled = 0;
			while (blackholetargetspots.Count > 0)
			{
				// Cells are filled in random order. The k-th of n cells fires at the curve's value
				// at k/n of its length, plus start.
				var v = blackholetargetspots [UnityEngine.Random.Range (0, blackholetargetspots.Count)];
				blackholetargetspots.Remove (v);
				time = (float)filled / (float)count;
				AE (new TimedEventCall (timecurve.Evaluate (time * totaltime) + start, AddBlock, (int)v.x, (int)v.y));
				filled++;
			}
			// The end marker sits 1.75s after the curve's last key.
			AE (new TimedEvent (totaltime + 1.75f));
			base.CreateEvents ();
		}

		private int calcAmount(int count)
		{
			return (count / 5) + 1;
		}

		private void AddBlock(object[] args)
		{
			int i = (int)args [0];
			int j = (int)args [1];
			// Random.Range with int bounds excludes the maximum, so any of the seven colors can be
			// picked.
			var block = Spawner.CreateBlock (BlockState.AtRest, AllTypes[UnityEngine.Random.Range(0, AllTypes.Count)]);
			block.transform.position = new Vector3 (i, j, 0);
			Grid.AddBlock (block);
			block.anim.Override ("JiggleParty", true);
		}

		private static List<BlockType> AllTypes = new List<BlockType>
		{
			BlockType.Blue, BlockType.Cyan, BlockType.Green, BlockType.Orange, BlockType.Pink, BlockType.Red, BlockType.Yellow
		};
	}
}
