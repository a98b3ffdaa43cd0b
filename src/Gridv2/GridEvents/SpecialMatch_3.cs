/*
 * Runs a combo as two three-line blasts centred on block one: first three horizontal P1_Event
 * rows, then three vertical columns. Each blast fires its centre line first and staggers the side
 * lines by spread and twice spread. Coloured particles fire at the same times as the lines. A
 * second SpecialMatch particle at 0.8 falls between the two blasts.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Gridv2.GridEvents {
	public class SpecialMatch_3 : GridEvent {
		private Block one;
		private Block two;
		private Vector2 OneStart;
		private Vector2 TwoStart;

		public SpecialMatch_3(Block one, Block two) {
			this.two = two;
			TwoStart = two.transform.position;

			_AllowConcurrentEvents = false;
			Priority = 103;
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
			Track(2);
			Track(2);

			AE(new TimedEventCall(0, TimedEventCall.DefaultCreateParticle, 2, "SpecialBomb", one));
			AE(new TimedEventCall(0, TimedEventCall.DefaultCreateParticle, 2f, "SpecialMatch", one));
			AE(new TimedEventCall(0, TimedEventCall.DefaultCreateAudio, "Special Two Two Combo"));

			float spread = 0.05f;
			// Rows fire at 0.5 for the centre, 0.55 below and 0.6 above; the columns later use
			// 1.30, 1.35 and 1.40.
			float time = 0.5f;
			AE(new TimedEventCall(time + spread, TimedEventCall.DefaultCreateParticleWithColor, 1.5f, "P1_Horz", one.BaseColor, one.transform.position + Vector3.down));
			AE(new TimedEventCall(time, TimedEventCall.DefaultCreateParticleWithColor, 1.5f, "P1_Horz", two.BaseColor, one.transform.position));
			AE(new TimedEventCall(time + spread * 2, TimedEventCall.DefaultCreateParticleWithColor, 1.5f, "P1_Horz", one.BaseColor, one.transform.position + Vector3.up));

			// A side row is skipped when block one sits on that grid edge, e.g. Pos_Y 0 fires only
			// rows 0 and 1.
			if (one.Pos_Y > 0)
				P1_Event.Horz(this, one, time + spread, one.Pos_Y - 1);
			P1_Event.Horz(this, one, time, -1);
			if (one.Pos_Y < Grid.GRID_HEIGHT - 1)
				P1_Event.Horz(this, one, time + spread * 2, one.Pos_Y + 1);

			AE(new TimedEventCall(0.8f, TimedEventCall.DefaultCreateParticle, 2, "SpecialMatch", one));

			// Reassigning time starts the vertical blast after the horizontal rows and the 0.8
			// particle.
			time = 1.30f;
			AE(new TimedEventCall(time + spread, TimedEventCall.DefaultCreateParticleWithColor, 1.5f, "P1_Vert", one.BaseColor, one.transform.position + Vector3.left));
			AE(new TimedEventCall(time, TimedEventCall.DefaultCreateParticleWithColor, 1.5f, "P1_Vert", two.BaseColor, one.transform.position));
			AE(new TimedEventCall(time + spread * 2, TimedEventCall.DefaultCreateParticleWithColor, 1.5f, "P1_Vert", one.BaseColor, one.transform.position + Vector3.right));

			// Same edge rule for columns: Pos_X 0 fires only columns 0 and 1.
			if (one.Pos_X > 0) 
				P1_Event.Vert(this, one, time + spread, one.Pos_X - 1);


			P1_Event.Vert(this, one, time, -1);
			if (one.Pos_X < Grid.GRID_WIDTH - 1)
				P1_Event.Vert(this, one, time + spread * 2, one.Pos_X + 1);

			// The score is queued last, so LastEventTime is read after the vertical blast has been
			// added.
			AE(new TimedEventCall(LastEventTime + 0.1f, TimedEventCall.DefaultScoreAddType, ScoreType.P2P2, (Vector2)one.transform.position, one._BaseColor, new float[] { one.Multiplier }));

			base.CreateEvents();
		}
	}
}
