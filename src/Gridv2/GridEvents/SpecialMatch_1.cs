/*
 * Runs a three-wide blast of P1_Event lines centred on block one, vertical or horizontal according
 * to the Decoration_SM_P1 vert flag. The constructor records start positions and claims only block
 * one's column and its two neighbours. CreateEvents schedules bomb and match particles, the combo
 * sound, three coloured line particles and three P1_Event lines. It then adds a P1P2 score after
 * the last of them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gridv2.GridEvents {
	public class SpecialMatch_1 : GridEvent {
		private Block one;
		private Block two;
		private Vector2 OneStart;
		private Vector2 TwoStart;
		private bool vert;

		public SpecialMatch_1(Block one, Block two) {
			// Reads vert from whichever block carries Decoration_SM_P1, preferring two; if neither
			// does, vert keeps its default false and the blast runs horizontally.
			if (two.Decoration is Decoration_SM_P1)
				vert = ((Decoration_SM_P1)two.Decoration).vert;
			else if (one.Decoration is Decoration_SM_P1)
				vert = ((Decoration_SM_P1)one.Decoration).vert;
			this.two = two;
			TwoStart = two.transform.position;

			_AllowConcurrentEvents = false;
			Priority = 101;
			this.one = one;
			OneStart = one.transform.position;
			// Takes one.Pos_X and both neighbours without clamping, e.g. Pos_X 0 gives columns -1,
			// 0 and 1.
			ClaimedColumns = new List<int>( new[] { one.Pos_X - 1, one.Pos_X, one.Pos_X + 1 });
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
			Track(2);

			AE(new TimedEventCall(0, TimedEventCall.DefaultCreateParticle, 2, "SpecialBomb", one));
			AE(new TimedEventCall(0, TimedEventCall.DefaultCreateParticle, 2f, "SpecialMatch", one));
			AE(new TimedEventCall(0, TimedEventCall.DefaultCreateAudio, "Special One Two Combo"));

			// The centre line fires at time and both side lines fire spread later, giving 0.45 for
			// the centre and 0.5 for the sides.
			float spread = 0.05f;
			if (vert) {
				float time = 0.45f;
				// Side particles use block one's colour and the centre particle uses block two's.
				AE(new TimedEventCall(time + spread, TimedEventCall.DefaultCreateParticleWithColor, 1.5f, "P1_Vert", one.BaseColor, one.transform.position + Vector3.left));
				AE(new TimedEventCall(time, TimedEventCall.DefaultCreateParticleWithColor, 1.5f, "P1_Vert", two.BaseColor, one.transform.position));
				AE(new TimedEventCall(time + spread, TimedEventCall.DefaultCreateParticleWithColor, 1.5f, "P1_Vert", one.BaseColor, one.transform.position + Vector3.right));
				
				// A side column is skipped when block one sits on that grid edge, so Pos_X 0 fires
				// only columns 0 and 1.
				if (one.Pos_X > 0)
					P1_Event.Vert(this, one, time + spread, one.Pos_X - 1);
				P1_Event.Vert(this, one, time, -1);
				if (one.Pos_X < Grid.GRID_WIDTH - 1)
					P1_Event.Vert(this, one, time + spread, one.Pos_X + 1);
			}
			else {
				float time = 0.45f;
				AE(new TimedEventCall(time + spread, TimedEventCall.DefaultCreateParticleWithColor, 1.5f, "P1_Horz", one.BaseColor, one.transform.position + Vector3.down));
				AE(new TimedEventCall(time, TimedEventCall.DefaultCreateParticleWithColor, 1.5f, "P1_Horz", two.BaseColor, one.transform.position));
				AE(new TimedEventCall(time + spread, TimedEventCall.DefaultCreateParticleWithColor, 1.5f, "P1_Horz", one.BaseColor, one.transform.position + Vector3.up));

				// Same edge rule for rows: Pos_Y 0 fires only rows 0 and 1.
				if (one.Pos_Y > 0)
					P1_Event.Horz(this, one, time + spread, one.Pos_Y - 1);
				P1_Event.Horz(this, one, time, -1);
				if (one.Pos_Y < Grid.GRID_HEIGHT - 1)
					P1_Event.Horz(this, one, time + spread, one.Pos_Y + 1);
			}

			AE(new TimedEventCall(LastEventTime + 0.1f, TimedEventCall.DefaultScoreAddType, ScoreType.P1P2, (Vector2)one.transform.position, one._BaseColor, new float[] { one.Multiplier }));

			base.CreateEvents();
		}

		/// <summary>
		/// Unpacks args[0] as a GridEvent and passes it to Grid.AddEvent, in the same object[]
		/// callback shape the timed calls here use.
		/// </summary>
		public void AddEvent(object[] args) {
			GridEvent evt = (GridEvent)args[0];

			Grid.AddEvent(evt);
		}
	}
}
