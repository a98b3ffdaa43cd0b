/*
 * A jelly-clearing goal whose state lives entirely in the static GridBonus, which supplies the
 * progress values, the clear check and saving and loading. The only value the class keeps is
 * defaultCount, which is used only for the "{dc}" placeholder.
 */
namespace Condition {
	using Gridv2;
	using System.Collections.Generic;
	using System.Collections;
	using UnityEngine;
	using MiniJSON;
	public class Splats : ICondition {
		int defaultCount;
		public Splats(int defaultcount = 0) {
			this.defaultCount = defaultcount;

			this.TooltipId = 153;

			// "{d}" is what remains to clear, Max minus Current.
			Parser.Add("{d}", delegate () { return (GridBonus.Max - GridBonus.Current).ToString(); });
			Parser.Add("{m}", delegate () { return GridBonus.Max.ToString(); });
			Parser.Add("{c}", delegate () { return GridBonus.Current.ToString(); });
			Parser.Add("{dc}", delegate () { return defaultCount.ToString(); });
		}

		/// <summary>
		/// Runs the normal constructor first so the placeholders exist, then loads GridBonus from
		/// the hash.
		/// </summary>
		public Splats(IDictionary hash) : this(0) {
			GridBonus.Deserialize(hash);
		}

		public override bool RunCondition() {
			return GridBonus.IsClear();
		}
		public override string AnalyticName {
			get {
				return "Splats";
			}
		}
		public override string INT_GetVisualStatus(ConditionStatus s) {
			switch (s) {
				case ConditionStatus.Gizmos:
					return NameLookup.Challenges.Generic.Unknown;
				case ConditionStatus.Pause:
					return NameLookup.Challenges.PauseMenu.Jelly;
				case ConditionStatus.Gameview:
					return NameLookup.Challenges.GameViewStatus.Jelly;
				case ConditionStatus.Objective:
					return NameLookup.Challenges.ObjectivePopup.Jelly;
				case ConditionStatus.TallyLose:
					return NameLookup.Challenges.TallyLose.Jelly;
				case ConditionStatus.TallyWin:
					return NameLookup.Challenges.TallyWin.Jelly;
				case ConditionStatus.Paywall:
					return NameLookup.Challenges.Generic.Unknown;
				case ConditionStatus.DailyChallenge:
					return NameLookup.Challenges.DailyChallengeLookup.Jelly;
				default:
					return "";
			}
		}
		public override float GP() {
			// Progress is GridBonus.Current over GridBonus.Max as floats.
			return (float)GridBonus.Current / (float)GridBonus.Max;
		}
		public override string IconName {
			get {
				return "ObjectiveJelly";
			}
		}

		public override void Serialize(ref IDictionary hash) {
			// Writes only GridBonus state; base.Serialize is not called here.
			GridBonus.Serialize(ref hash);
		}
	}
}
