/*
 * Runs a combo that zaps blocks across the grid and then crosses block one with a vertical and a
 * horizontal P1_Event line. Every undecorated block whose type bits fit inside one.Type is zapped
 * and turned into a special of kind 1. Every decorated fit is zapped and matched. The grid scans
 * only queue timed calls: zappers fire at 0.45, transforms at 0.7 and matches at 0.8. A P1P3 score
 * and a trailing no-op call close the schedule.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Gridv2.GridEvents {
	public class SpecialMatch_2 : GridEvent {
		private Block one;
		private Block two;
		private Vector2 OneStart;
		private Vector2 TwoStart;

		public SpecialMatch_2(Block one, Block two) {
			this.two = two;
			TwoStart = two.transform.position;

			_AllowConcurrentEvents = false;
			Priority = 102;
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
			Track(1);
			Track(3);

			AE(new TimedEventCall(0, TimedEventCall.DefaultCreateParticle, 2f, "SpecialMatch", one));
			AE(new TimedEventCall(0.45f, TimedEventCall.DefaultCreateParticle, 1f, "LightningRodney", one));
			AE(new TimedEventCall(0, TimedEventCall.DefaultCreateAudio, "Special Three One Combo"));

			List<Block> zapped = new List<Block>();
			bool zap = false;
			for (int i = 0; i < Grid.GRID_WIDTH; i++) {
				for (int k = 0; k < Grid.GRID_HEIGHT; k++) {
					Block t = Grid.GetBlock(i, k, Grid.BlockReturn.GameBlock);
					if (t == null) continue;
					if (t.Decoration != null) continue;
					if (t.DestroyedByEvent) continue;

					// Keeps blocks whose every type bit is also set in one.Type: with one.Type
					// 0b0110, a block of 0b0100 is kept and one of 0b0101 is not.
					if ((t.Type & one.Type) == t.Type) {
						zapped.Add(t);
						AE(new TimedEventCall(0.45f, SendOutZappers, t, one.transform.position));
						AE(new TimedEventCall(0.7f, TransformBlock, t, 1));
						AE(new TimedEventCall(0.7f, TimedEventCall.DefaultCreateParticle, 2f, "ZapperDestory", t));
						zap = true;
					}
				}
			}

			for (int i = 0; i < Grid.GRID_WIDTH; i++) {
				for (int k = 0; k < Grid.GRID_HEIGHT; k++) {
					Block t = Grid.GetBlock(i, k, Grid.BlockReturn.GameBlock);
					if (t == null) continue;
					// This second pass takes only decorated blocks, which are matched rather than
					// transformed.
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

			float 	baseTime = 0;
			// When anything was zapped, the cross lines wait until 1.35, after the transforms and
			// matches at 0.7 and 0.8; otherwise they fire at once.
			if (zap) baseTime = 1.35f;

			AE(new TimedEventCall(baseTime, TimedEventCall.DefaultCreateParticle, 2, "SpecialMatch_0", one));
			P1_Event.Vert(this, one, baseTime, -1);
			P1_Event.Horz(this, one, baseTime, -1);

			// Unlike the other combos, the score colour comes from Block.TypeToColor for one.Type.
			AE(new TimedEventCall(LastEventTime + 0.1f, TimedEventCall.DefaultScoreAddType, ScoreType.P1P3, (Vector2)one.transform.position, Block.TypeToColor[one.Type], new float[] { one.Multiplier }));
			// The empty callback does no work; it only places a call one unit after LastEventTime.
			AE(new TimedEventCall(LastEventTime + 1, (object[] args) => { }));

			base.CreateEvents();
		}
		private static void TransformBlock(object[] args) {
			Block t = (Block)args[0];
			int type = (int)args[1];
			// The block may be disposed or dying by the time this fires, 0.7 after scheduling, so
			// those blocks are skipped.
			if (!t.Disposed && t.State != BlockState.AnimatingDeath) {
				// Random.Range on ints excludes the maximum, so this is true or false with even
				// odds.
				t.AddSpecial(type, Random.Range(0, 2) == 1);
				t.anim.Override("SpecialMake", false);
			}
		}

		void SendOutZappers(object[] args) {
			Zapper.Create(0.15f, 0.75f, (Vector3)args[1], ((Block)args[0]).transform.position);
		}
	}
}
