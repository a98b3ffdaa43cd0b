/*
 * Level goals that derive from ICondition. Every constructor here registers Parser placeholders
 * such as "{c}" for current progress and "{m}" for the target, so text templates show live values
 * when parsed. Most classes store only a target and read progress from Grid.CurrentVars each time
 * they are asked. SpawnCount and ComboCount keep their own counters, which change only through
 * Update when a matching ConditionType event arrives. RunCondition reports whether the goal is
 * met, GP gives progress as a fraction of the target, and INT_GetVisualStatus picks the NameLookup
 * string for each display context.
 */
namespace Condition {
	using Gridv2;
	using System.Collections.Generic;
	using System.Collections;
	using UnityEngine;
	using MiniJSON;

	/// <summary>
	/// Counts down the blocks still allowed to spawn. Count drops by one on each ControlNewBlock
	/// event, and the condition fires only after it passes zero.
	/// </summary>
	public class SpawnCount : ICondition {
		public float Count;
		public float LeftOver;
		public SpawnCount(int count) {
			this.TooltipId = 155;
			// Both placeholders show the remaining count with negatives shown as 0, so the -1
			// reached when the condition fires displays as 0.
			Parser.Add("{c}", delegate () { return ((this.Count < 0) ? 0 : this.Count).ToString(); });
			Parser.Add("{m}", delegate () { return ((this.Count < 0) ? 0 : this.Count).ToString(); });
			this.Count = count;
		}
		/// <summary>
		/// Rebuilds from a saved hash; Convert.ToInt32 accepts any boxed numeric type or numeric
		/// string and rounds a fractional value to the nearest integer.
		/// </summary>
		public SpawnCount(IDictionary hash) : this(System.Convert.ToInt32(hash["LC_LeftOver"])) {
		}
		public override string AnalyticName {
			get {
				return "Spawn Count";
			}
		}
		public override string INT_GetVisualStatus(ConditionStatus s) {
			switch (s) {
				case ConditionStatus.Gizmos:
					return NameLookup.Challenges.Generic.Unknown;
				case ConditionStatus.Pause:
					return NameLookup.Challenges.Generic.Unknown;
				case ConditionStatus.Gameview:
					return NameLookup.Challenges.GameViewStatus.Spawn;
				case ConditionStatus.Objective:
					return NameLookup.Challenges.Generic.Unknown;
				default:
					return "";
			}
		}
		public override void Update(ConditionType t, object o) {
			// While lose conditions are ignored, neither the count nor the low-count warning
			// effect changes.
			if (Spawner.IgnoreLoseCondition) {
				return;
			}
			if (t == ConditionType.ControlNewBlock) {
				this.Count--;
			}
			// Once 10 or fewer remain, a warning particle is created and the jelly state is
			// switched on; the spawnCountParticle check stops a second particle being made while
			// one is held, and nothing is made while Spawner.IsJigglin is set.
			if (this.Count <= 10 && !Spawner.spawnCountParticle && !Spawner.IsJigglin) {
				Spawner.spawnCountParticle = MuckBuddieParticles.GetParticle("SpawnCount", Color.white, new Vector3(-10f, 11.874f, 14.88024f), -1);
				BecauseChanges.Instance.LC_Jelly_State(true);
			}
		}
		public override bool RunCondition() {
			// Fires at -1, not 0. Starting from 3, three ControlNewBlock events leave 0, which is
			// not met yet; the fourth makes -1 and the condition fires.
			return Count <= -1;
		}
		public override void LastChance() {
			// Raises the remaining count to at least 15 and leaves higher values unchanged; for
			// example -1 becomes 15 and 20 stays 20.
			if (this.Count < 15) {
				this.Count = 15;
			}
		}
		public override string IconName {
			get {
				return "ObjectiveScore";
			}
		}

		public override void Serialize(ref IDictionary hash) {
			// Writes Count + 1 under the key that the hash constructor reads back as the count.
			hash.Add("LC_LeftOver", Count + 1);
			base.Serialize(ref hash);
		}
	}

	/// <summary>
	/// Met when the grid's marshmallow counter for LifeAmount reaches amount.
	/// </summary>
	public class MarshmallowCount : ICondition {

		public int amount;
		public int LifeAmount;
		int LookupIndex;
		public MarshmallowCount(int amount, int Life) {
			this.TooltipId = 156;
			this.LifeAmount = Life;
			this.amount = amount;
			// Clamped between 0 and the target, so overshooting shows the target and not the
			// larger real count.
			Parser.Add("{c}", delegate () { return Mathf.Clamp(Grid.CurrentVars.GetMarshmallowCount(LifeAmount), 0, this.amount).ToString(); });
			Parser.Add("{m}", delegate () { return this.amount.ToString(); });
			Parser.Add("{l}", delegate () { return (LifeAmount - 1).ToString(); });
			// Index into the per-level Marshmallow string arrays used for the Objective and
			// DailyChallenge texts, capped at 2. For example, LifeAmount 1 gives 0 and LifeAmount
			// 5 gives 4, capped to 2.
			LookupIndex = LifeAmount - 1;
			if (LookupIndex > 2) {
				LookupIndex = 2;
			}
		}
		public override string AnalyticName {
			get {
				return "Marshmallow " + this.LifeAmount;
			}
		}
		public override string INT_GetVisualStatus(ConditionStatus s) {
			switch (s) {
				case ConditionStatus.Gizmos:
					return NameLookup.Challenges.Generic.Unknown;
				case ConditionStatus.Pause:
					return NameLookup.Challenges.PauseMenu.Marshmallow;
				case ConditionStatus.Gameview:
					return NameLookup.Challenges.GameViewStatus.Marshmallow;
				case ConditionStatus.Objective:
					return NameLookup.Challenges.ObjectivePopup.Marshmallow[LookupIndex];
				case ConditionStatus.TallyLose:
					return NameLookup.Challenges.TallyLose.Marshmallow;
				case ConditionStatus.TallyWin:
					return NameLookup.Challenges.TallyWin.Marshmallow;
				case ConditionStatus.Paywall:
					return NameLookup.Challenges.Generic.Unknown;
				case ConditionStatus.DailyChallenge:
					return NameLookup.Challenges.DailyChallengeLookup.Marshmallow[LookupIndex];
				default:
					return "";
			}
		}
		public override bool RunCondition() {
			return Grid.CurrentVars.GetMarshmallowCount(LifeAmount) >= this.amount;
		}
		public override float GP() {
			// Not clamped, so the result exceeds 1 once the count passes the target.
			return (float)Grid.CurrentVars.GetMarshmallowCount(LifeAmount) / (float)this.amount;
		}
		public override string IconName {
			get {
				// The icon name carries the level number, for example "Marshmallow2".
				return "Marshmallow" + LifeAmount;
			}
		}
		
	}
	/// <summary>
	/// Tracks Grid.CurrentVars.InkyDestroyed against a target and clamps the displayed count to the
	/// target.
	/// </summary>
	public class SmoreCount : ICondition {
		int amount;
		public SmoreCount(int amount) {
			this.amount = amount;
			this.TooltipId = 157;
			Parser.Add("{c}", delegate () { return Mathf.Clamp(Grid.CurrentVars.InkyDestroyed, 0, this.amount).ToString(); });
			Parser.Add("{m}", delegate () { return this.amount.ToString(); });
		}
		public override string AnalyticName {
			get {
				return "Smore";
			}
		}
		public override string INT_GetVisualStatus(ConditionStatus s) {
			switch (s) {
				case ConditionStatus.Gizmos:
					return NameLookup.Challenges.Generic.Unknown;
				case ConditionStatus.Pause:
					return NameLookup.Challenges.PauseMenu.Smores;
				case ConditionStatus.Gameview:
					return NameLookup.Challenges.GameViewStatus.Smores;
				case ConditionStatus.Objective:
					return NameLookup.Challenges.ObjectivePopup.Smores;
				case ConditionStatus.TallyLose:
					return NameLookup.Challenges.TallyLose.Smores;
				case ConditionStatus.TallyWin:
					return NameLookup.Challenges.TallyWin.Smores;
				case ConditionStatus.Paywall:
					return NameLookup.Challenges.Generic.Unknown;
				case ConditionStatus.DailyChallenge:
					return NameLookup.Challenges.DailyChallengeLookup.Smores;
				default:
					return "";
			}
		}
		public override bool RunCondition() {
			return Grid.CurrentVars.InkyDestroyed >= this.amount;
		}
		public override float GP() {
			return (float)Grid.CurrentVars.InkyDestroyed / (float)this.amount;
		}
		public override string IconName {
			get {
				return "Smorasaurus";
			}
		}
	}

	/// <summary>
	/// Counts stages as PressureReleased + 1, so the stage being played counts as one.
	/// </summary>
	public class StageCount : ICondition {
		int amount;
		public StageCount(int amount) {
			this.TooltipId = 158;
			this.amount = amount;
			// Clamp takes the float overload here because of the + 1f, so the text is a float's
			// string form.
			Parser.Add("{c}", delegate () { return Mathf.Clamp(Grid.CurrentVars.PressureReleased + 1f, 0, this.amount).ToString(); });
			Parser.Add("{m}", delegate () { return this.amount.ToString(); });
		}
		public override string AnalyticName {
			get {
				return "Stage Count";
			}
		}
		public override string INT_GetVisualStatus(ConditionStatus s) {
			switch (s) {
				case ConditionStatus.Gizmos:
					return NameLookup.Challenges.Generic.Unknown;
				case ConditionStatus.Pause:
					return NameLookup.Challenges.PauseMenu.Stages;
				case ConditionStatus.Gameview:
					return NameLookup.Challenges.GameViewStatus.Stages;
				case ConditionStatus.Objective:
					return NameLookup.Challenges.ObjectivePopup.Stages;
				case ConditionStatus.TallyLose:
					return NameLookup.Challenges.TallyLose.Stages;
				case ConditionStatus.TallyWin:
					return NameLookup.Challenges.TallyWin.Stages;
				case ConditionStatus.Paywall:
					return NameLookup.Challenges.Generic.Unknown;
				case ConditionStatus.DailyChallenge:
					return NameLookup.Challenges.DailyChallengeLookup.Stages;
				default:
					return "";
			}
		}
		public override bool RunCondition() {
			// For example, PressureReleased 2 with a target of 3 gives 3 >= 3, so the goal is met.
			return (Grid.CurrentVars.PressureReleased + 1f) >= this.amount;
		}
		public override float GP() {
			return (float)(Grid.CurrentVars.PressureReleased + 1f) / (float)this.amount;
		}
		public override string IconName {
			get {
				return "StageClear";
			}
		}
	}
	/// <summary>
	/// Counts Combo events itself: current starts at 0 and only increases, by one per event.
	/// </summary>
	public class ComboCount : ICondition {
		int amount;
		int current;
		public ComboCount(int amount) {
			this.amount = amount;
			current = 0;
			this.TooltipId = 159;
			Parser.Add("{c}", delegate () { return Mathf.Clamp(current, 0, this.amount).ToString(); });
			Parser.Add("{m}", delegate () { return this.amount.ToString(); });
		}
		public override string AnalyticName {
			get {
				return "Combo";
			}
		}
		public override string INT_GetVisualStatus(ConditionStatus s) {
			switch (s) {
				case ConditionStatus.Gizmos:
					return NameLookup.Challenges.Generic.Unknown;
				case ConditionStatus.Pause:
					return NameLookup.Challenges.PauseMenu.Combo;
				case ConditionStatus.Gameview:
					return NameLookup.Challenges.GameViewStatus.Combo;
				case ConditionStatus.Objective:
					return NameLookup.Challenges.ObjectivePopup.Combo;
				case ConditionStatus.TallyLose:
					return NameLookup.Challenges.TallyLose.Combo;
				case ConditionStatus.TallyWin:
					return NameLookup.Challenges.TallyWin.Combo;
				case ConditionStatus.Paywall:
					return NameLookup.Challenges.Generic.Unknown;
				case ConditionStatus.DailyChallenge:
					return NameLookup.Challenges.DailyChallengeLookup.Combo;
				default:
					return "";
			}
		}
		public override void Update(ConditionType t, object o) {
			if (t == ConditionType.Combo) {
				current++;
			}
		}
		public override bool RunCondition() {
			return current >= this.amount;
		}
		public override float GP() {
			return (float)current / (float)this.amount;
		}
		public override string IconName {
			get {
				return "Combos";
			}
		}
	}


	/// <summary>
	/// TrackingID chooses which grid event counter is followed through GetTrackingGridEvent. IDs 0
	/// to 4 get their own tooltip, analytic name and icon; any other ID leaves TooltipId untouched
	/// and returns empty names.
	/// </summary>
	public class EventTracker : ICondition {
		int amount;
		int TrackingID;
		public EventTracker(int trackingid, int amount) {
			this.amount = amount;
			this.TrackingID = trackingid;
			switch (this.TrackingID) {
				case 0:
					this.TooltipId = 160;
					break;
				case 1:
					this.TooltipId = 161;
					break;
				case 2:
					this.TooltipId = 162;
					break;
				case 3:
					this.TooltipId = 163;
					break;
				case 4:
					this.TooltipId = 164;
					break;
			}
			Parser.Add("{c}", delegate () { return Mathf.Clamp(Grid.CurrentVars.GetTrackingGridEvent(TrackingID), 0, this.amount).ToString(); });
			Parser.Add("{m}", delegate () { return this.amount.ToString(); });
		}

		public override string AnalyticName {
			get {
				switch (this.TrackingID) {
					case 0:
						return "Board Clear";
					case 1:
						return "Special 1";
					case 2:
						return "Special 2";
					case 3:
						return "Special 3";
					case 4:
						return "Special Combo";
					default:
						return "";
				}
			}
		}
		public override string INT_GetVisualStatus(ConditionStatus s) {
			// The tracking ID is cast straight to GET_Types, so the lookup tables are keyed by the
			// same numbers as the tracking IDs.
			NameLookup.Challenges.GET_Types Which = (NameLookup.Challenges.GET_Types)TrackingID;
			switch (s) {
				case ConditionStatus.Gizmos:
					return NameLookup.Challenges.Generic.Unknown;
				case ConditionStatus.Pause:
					return CheckAndGet(NameLookup.Challenges.PauseMenu.GET_Lookup, Which);
				case ConditionStatus.Gameview:
					return CheckAndGet(NameLookup.Challenges.GameViewStatus.GET_Lookup, Which);
				case ConditionStatus.Objective:
					return CheckAndGet(NameLookup.Challenges.ObjectivePopup.GET_Lookup, Which);
				case ConditionStatus.TallyLose:
					return CheckAndGet(NameLookup.Challenges.TallyLose.GET_Lookup, Which);
				case ConditionStatus.TallyWin:
					return CheckAndGet(NameLookup.Challenges.TallyWin.GET_Lookup, Which);
				case ConditionStatus.Paywall:
					return NameLookup.Challenges.Generic.Unknown;
				case ConditionStatus.DailyChallenge:
					return CheckAndGet(NameLookup.Challenges.DailyChallengeLookup.GET_Lookup, Which);
				default:
					return "";
			}
		}
		/// <summary>
		/// Returns an empty string when the table has no entry for the type, where a direct index
		/// would throw KeyNotFoundException.
		/// </summary>
		string CheckAndGet(Dictionary<NameLookup.Challenges.GET_Types, string> tocheck, NameLookup.Challenges.GET_Types check) {
			if (!tocheck.ContainsKey(check))
				return "";
			return tocheck[check];
		}
		public override bool RunCondition() {
			return Grid.CurrentVars.GetTrackingGridEvent(this.TrackingID) >= amount;
		}
		public override float GP() {
			return (float)Grid.CurrentVars.GetTrackingGridEvent(TrackingID) / (float)this.amount;
		}
		public override string IconName {
			get {
				switch (this.TrackingID) {
					case 0:
						return "BoardClear";
					case 1:
						return "SpecialOneMatch";
					case 2:
						return "SpecialTwoMatch";
					case 3:
						return "SpecialThreeMatch";
					case 4:
						return "SpecialCombos";
					default:
						return "";
				}
			}
		}
	}
}
