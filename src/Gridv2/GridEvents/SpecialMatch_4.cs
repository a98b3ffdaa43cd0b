/*
 * Runs a combo that zaps blocks across the grid and then crosses block one with a vertical and a
 * horizontal P1_Event line. Undecorated blocks whose type bits fit inside one.Type become specials
 * of kind 2 at 0.7, and decorated fits are matched at 0.8. The cross waits for them until 1.35, or
 * fires at 0 if none fit. A P2P3 score and a trailing no-op call end the schedule. TransformBlock
 * is public and static, so other code can queue it with its own animation name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Gridv2.GridEvents {
	public class SpecialMatch_4 : GridEvent {
		private Block one;
		private Block two;
		private Vector2 OneStart;
		private Vector2 TwoStart;

		public SpecialMatch_4(Block one, Block two) {
			this.two = two;
			TwoStart = two.transform.position;

			_AllowConcurrentEvents = false;
			Priority = 104;
			this.one = one;
			OneStart = one.transform.position;
			ClaimedColumns = AllColumns;
		}

		public override int TrackingID => 4;

		public override bool IsValid() {
			if ((Vector2)one.transform.position != OneStart && (Vector2)two.transform.position != TwoStart) {
				return false;
			}
			if (one.DestroyedByEvent || two.DestroyedByEvent) {
				return false;
			}
			return true;
		}

		public override void CreateEvents() {
			Grid.RunSPComboCount();
			Track(3);
			Track(2);

			AE(new TimedEventCall(0, TimedEventCall.DefaultCreateParticle, 2f, "SpecialMatch", one));
			AE(new TimedEventCall(0.45f, TimedEventCall.DefaultCreateParticle, 1f, "LightningRodney", one));
			AE(new TimedEventCall(0, TimedEventCall.DefaultCreateAudio, "Special Three Two Combo"));

			List<Block> zapped = new List<Block>();
			bool zap = false;
			for (int i = 0; i < Grid.GRID_WIDTH; i++) {
				for (int k = 0; k < Grid.GRID_HEIGHT; k++) {
					Block t = Grid.GetBlock(i, k, Grid.BlockReturn.GameBlock);
					if (t == null) continue;
					if (t.Decoration != null) continue;
					if (t.DestroyedByEvent) continue;

					// Every type bit of t must be set in one.Type, e.g. t 0b0010 against one
					// 0b0011 fits, while 0b0100 does not.
					if ((t.Type & one.Type) == t.Type) {
						zapped.Add(t);
						AE(new TimedEventCall(0.45f, SendOutZappers, t, one.transform.position));
						AE(new TimedEventCall(0.7f, TransformBlock, t, 2));
						AE(new TimedEventCall(0.7f, TimedEventCall.DefaultCreateParticle, 2f, "ZapperDestory", t));
						zap = true;
					}
				}
			}

			// The second pass takes only decorated blocks, which are matched instead of
			// transformed.
			for (int i = 0; i < Grid.GRID_WIDTH; i++) {
				for (int k = 0; k < Grid.GRID_HEIGHT; k++) {
					Block t = Grid.GetBlock(i, k, Grid.BlockReturn.GameBlock);
					if (t == null) continue;
					if (t.Decoration == null) continue;
					if (t.DestroyedByEvent) continue;

					if ((t.Type & one.Type) == t.Type) {
						zapped.Add(t);
						AE(new TimedEventCall(0.45f, SendOutZappers, t, one.transform.position));
						AE(new TimedEventCall(0.6f, TimedEventCall.DefaultCreateParticle, 2f, "LightningEnd", t));
						AE(new TimedEventCall(0.8f, MatchEvent.MatchBlock, t, t.Type, true));
						AE(new TimedEventCall(0.8f, TimedEventCall.DefaultCreateParticle, 2f, "Match", t));
						zap = true;
					}
				}
			}

			float baseTime = 0;
			// Zero fits leave baseTime at 0, so the cross fires together with the opening
			// particles.
			if (zap) baseTime = 1.35f;

			AE(new TimedEventCall(baseTime, TimedEventCall.DefaultCreateParticle, 2, "SpecialMatch_0", one));
			P1_Event.Vert(this, one, baseTime, -1);
			P1_Event.Horz(this, one, baseTime, -1);

			AE(new TimedEventCall(LastEventTime + 0.1f, TimedEventCall.DefaultScoreAddType, ScoreType.P2P3, (Vector2)one.transform.position, Block.TypeToColor[one.Type], new float[] { one.Multiplier }));
			// The empty callback does no work; it only places a call one unit after LastEventTime.
			AE(new TimedEventCall(LastEventTime + 1, (object[] args) => { }));

			base.CreateEvents();
		}
		/// <summary>
		/// Expects args as block, special kind and an optional animation name; with only two args
		/// the name stays SpecialMake.
		/// </summary>
		public static void TransformBlock(object[] args) {
			Block t = (Block)args[0];
			string name = "SpecialMake";
			if (args.Length > 2)
				name = (string)args[2];
			int type = (int)args[1];
			// Skips blocks that were disposed or began dying between scheduling and this call; the
			// special's bool flag is a coin toss.
			if (!t.Disposed && t.State != BlockState.AnimatingDeath) {
				t.AddSpecial(type, Random.Range(0, 2) == 1);
				t.anim.Override(name, false);
			}
		}
		void SendOutZappers(object[] args) {
			Zapper.Create(0.15f, 0.75f, (Vector3)args[1], ((Block)args[0]).transform.position);
		}
	}
}
