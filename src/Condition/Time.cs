/*
 * Timed is a countdown lose condition: time drains while ControlNewBlock events arrive, matches
 * add bonus seconds, and the ScreenManager.Timer warning runs while 15 or fewer seconds remain.
 * Speed raises the game speed over time, lowers it on matches, and on every Update clamps it
 * between MIN and Max and writes it into Grid._GameSpeed.
 */
namespace Condition {
	using Gridv2;
	using System.Collections.Generic;
	using System.Collections;
	using UnityEngine;
	using MiniJSON;

	public class Timed : ICondition {
		public float TimeRemaining;
		public bool IsFroxen = false;
		public Timed(float time) {
			this.TooltipId = 154;
			// Whole seconds, truncated and padded to two digits, so 7.9 seconds shows "07".
			Parser.Add("{c}", delegate () { return ((int)System.TimeSpan.FromSeconds(TimeRemaining).TotalSeconds).ToString("D2"); });
			// Minutes and seconds, so 75.4 seconds shows "1:15".
			Parser.Add("{m}", delegate () {
				System.TimeSpan t = System.TimeSpan.FromSeconds(TimeRemaining);
				return string.Format("{0:D}:{1:D2}",
						t.Minutes,
						t.Seconds);
			});
			this.TimeRemaining = time;
		}
		public Timed(IDictionary hash) : this(float.Parse(hash["LC_TimeLeft"].ToString())) {
		}
		public override string AnalyticName {
			get {
				return "Timed";
			}
		}
		public override string INT_GetVisualStatus(ConditionStatus s) {
			switch(s){
				case ConditionStatus.Gizmos:
					return NameLookup.Challenges.Generic.Unknown;
				case ConditionStatus.Pause:
					return NameLookup.Challenges.Generic.Unknown;
				case ConditionStatus.Gameview:
					return NameLookup.Challenges.GameViewStatus.Timed;
				case ConditionStatus.Objective:
					return NameLookup.Challenges.Generic.Unknown;
				default:
					return "";
			}
		}
		public override void Update(ConditionType t, object o) {
			if (Spawner.IgnoreLoseCondition) {
				return;
			}
			// Time stops changing once Spawner.GameOverStage passes 2.
			if ((int)Spawner.GameOverStage > 2) {
				return;
			}
			if (IsFroxen) {
				return;
			}

			// Drains by the frame time scaled by Grid.AnimationSpeed, and only while time is above
			// 0; one frame can still take it slightly below 0.
			if (t == ConditionType.ControlNewBlock && this.TimeRemaining > 0) {
				this.TimeRemaining -= UnityEngine.Time.deltaTime * Grid.AnimationSpeed;
			} else if (t == ConditionType.Match) {
				// The boxed match kind must be an int. Kinds 0, 1, 3, 4 and 5 add 1, 2, 3, 5 and 8
				// seconds; any other kind adds nothing.
				switch ((int)o) {
					case 0:
						this.TimeRemaining++;
						break;
					case 1:
						this.TimeRemaining = this.TimeRemaining + 2;
						break;
					case 3:
						this.TimeRemaining = this.TimeRemaining + 3;
						break;
					case 4:
						this.TimeRemaining = this.TimeRemaining + 5;
						break;
					case 5:
						this.TimeRemaining = this.TimeRemaining + 8;
						break;
				}
			}

			// The warning plays in the range (0, 15]. At 0 or below it stops and plays "TimerEnd"
			// only if it was running, and above 15 it stops without a sound.
			if (this.TimeRemaining <= 15 && this.TimeRemaining > 0) {
				if (ScreenManager.Timer.IsPlaying == false) {
					ScreenManager.Timer.Play();
				}
			} else if (this.TimeRemaining <= 0) {
				if (ScreenManager.Timer.IsPlaying == true) {
					ScreenManager.Timer.Stop();
					AudioLibrary.CreateAudio("TimerEnd");
				}
			} else if(this.TimeRemaining > 15){
				if (ScreenManager.Timer.IsPlaying == true) {
					ScreenManager.Timer.Stop();
				}
			}
		}
		public override bool RunCondition() {
			// Running out of time fires the condition only while Spawner.WantToSpawn is set.
			return this.TimeRemaining <= 0 && Spawner.WantToSpawn;
		}
		public override void LastChance() {
			// Raises the remaining time to at least 30 seconds and leaves more time unchanged.
			if (this.TimeRemaining < 30) {
				this.TimeRemaining = 30;
			}
		}
		public override string IconName {
			get {
				return "ObjectiveTime";
			}
		}

		public override void Serialize(ref IDictionary hash) {
			hash.Add("LC_TimeLeft", TimeRemaining);
			base.Serialize(ref hash);
		}
	}

	public class Speed : ICondition {
		public float speed = 0;
		public float MIN = 3f;
		public float Max = 7f;
		public float RoS = .05f;
		public Speed() {}
		public override void Update(ConditionType t, object o) {
			if (t == ConditionType.ControlNewBlock){
				speed += Time.deltaTime * RoS;
			} else if(t == ConditionType.Match){
				switch ((int)o) {
					case 0:
						speed -= 0.2f;
						break;
					case 1:
						speed -= 0.5f;
						break;
					case 3:
						speed -= 1;
						break;
					case 4:
						speed -= 3;
						break;
					case 5:
						speed = MIN;
						break;
				}
			}
			// Applied after every event, so speed starts at MIN on the first Update. For example,
			// 3.5 minus 3 for match kind 4 gives 0.5, clamped up to 3.
			speed = Mathf.Clamp(speed, MIN, Max);
			Grid._GameSpeed = speed;
		}

		internal float GetRatio() {
			// Maps speed onto 0 at MIN and 1 at Max, so 5 gives 0.5; before the first Update, a
			// speed of 0 gives -0.75.
			return (speed - MIN) / (Max - MIN);
		}
		public override string IconName {
			get {
				return "ObjectiveScore";
			}
		}
	}

}
