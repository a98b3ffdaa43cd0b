/*
 * Runs the combo for two swapped specials that both carry Decoration_SM_P1. Each block fires a
 * P1_Event line and a matching particle, chosen by its own vert flag. Then a combo sound plays and
 * a P1P1 score is added after the other scheduled calls. The event claims every column and
 * disallows concurrent events. IsValid drops it once both blocks have left their recorded start
 * positions or either one is destroyed by an event.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Gridv2.GridEvents {
	public class SpecialMatch_0 : GridEvent {
		private Block one;
		private Block two;
		private Vector2 OneStart;
		private Vector2 TwoStart;

		public SpecialMatch_0(Block one, Block two) {
			this.two = two;
			TwoStart = two.transform.position;

			_AllowConcurrentEvents = false;
			Priority = 100;
			this.one = one;
			OneStart = one.transform.position;
			ClaimedColumns = AllColumns;
		}

		public override int TrackingID => 4;

		public override bool AllowRun() {
			return base.AllowRun();
		}

		public override bool IsValid() {
			// Both positions must differ to invalidate, so if only one block has moved the event
			// still passes.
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
			Track(1);

			// The as-cast yields null for any other decoration type, so reading vert requires both
			// blocks to carry Decoration_SM_P1.
			if ((one.Decoration as Decoration_SM_P1).vert) {
				P1_Event.Vert(this, one, 0, -1);
				AE(new TimedEventCall(0, TimedEventCall.DefaultCreateParticle, 2f, "P1_Vert", one));
			} else {
				AE(new TimedEventCall(0, TimedEventCall.DefaultCreateParticle, 2f, "P1_Horz", one));
				P1_Event.Horz(this, one, 0, -1);
			}

			if ((two.Decoration as Decoration_SM_P1).vert) {
				P1_Event.Vert(this, two, 0, -1);
				AE(new TimedEventCall(0, TimedEventCall.DefaultCreateParticle, 2f, "P1_Vert", two));
			} else {
				AE(new TimedEventCall(0, TimedEventCall.DefaultCreateParticle, 2f, "P1_Horz", two));
				P1_Event.Horz(this, two, 0, -1);
			}

			AE(new TimedEventCall(0, TimedEventCall.DefaultCreateAudio, "Special One One Combo"));
			AE(new TimedEventCall(LastEventTime + 0.1f, TimedEventCall.DefaultScoreAddType, ScoreType.P1P1, (Vector2)one.transform.position, one._BaseColor, new float[] { one.Multiplier }));

			base.CreateEvents();
		}
	}
}
