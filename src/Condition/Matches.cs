/*
 * A win condition in which several block types must each reach a target count in
 * Grid.CurrentVars.BlockCounter. Targets are kept as parallel Type and Amount lists in the source
 * dictionary's order. Combine builds one status entry per type by setting the shared fields
 * Current, Total, Diff and CType before each Parse call, so the same placeholders render a
 * different type each time. It also plays a completion sound and particle the first time each type
 * is done. Serialize saves what is still left per type, and the hash constructor takes those
 * remainders as the new targets.
 */
namespace Condition {
	using System.IO;
	using Gridv2;
	using System.Collections.Generic;
	using System.Collections;
	using UnityEngine;
	using MiniJSON;


	public class Matches : ICondition {
		public BlockType BlockTypes;
		public bool[] Spawned;
		IList Type;
		IList Amount;

		int Current;
		int Total;
		int Diff;
		string CType;
		string Checkmark = "(&)";

		public Matches(IDictionary targets, BlockType blockTypes) {
			BlockTypes = blockTypes;
			Type = new List<AchievementKey>();
			Amount = new List<int>();
			// Keys and values are unboxed to AchievementKey and int; a boxed value of another
			// type, such as long, throws InvalidCastException.
			foreach (DictionaryEntry entry in targets) {
				Type.Add((AchievementKey)entry.Key);
				Amount.Add((int)entry.Value);
			}
			// One flag per target, set once that type's completion effect has played.
			Spawned = new bool[Type.Count];

			Parser.Add("{m}", delegate () { return Total.ToString("N0"); });
			Parser.Add("{c}", delegate () { return Current.ToString("N0"); });
			// Shows the Checkmark text in place of the number when the current type has nothing
			// left.
			Parser.Add("{d}", delegate () { return Diff == 0 ? Checkmark : Diff.ToString("N0"); });
			Parser.Add("{t}", delegate () { return CType; });

			this.TooltipId = 152;
			// Total remaining over all types, with each count clamped to its own target. Targets
			// 10 and 5 with counts 12 and 3 give 0 + 2 = 2.
			Parser.Add("{cd}", delegate () {
				int sum = 0;
				for (int i = 0; i < Type.Count; i++) {
					sum += (int)Amount[i] - Mathf.Clamp(Grid.CurrentVars.BlockCounter[(int)Type[i]], 0, (int)Amount[i]);
				}
				return sum.ToString("N0");
			});
			Parser.Add("{cm}", delegate () {
				int sum = 0;
				for (int i = 0; i < Amount.Count; i++) {
					sum += (int)Amount[i];
				}
				return sum.ToString("N0");
			});
			Parser.Add("{cc}", delegate () {
				int sum = 0;
				for (int i = 0; i < Type.Count; i++) {
					sum += Mathf.Clamp(Grid.CurrentVars.BlockCounter[(int)Type[i]], 0, (int)Amount[i]);
				}
				return sum.ToString("N0");
			});
		}
		public Matches(IDictionary hash)
			: this(hash["WC-Match"] as IDictionary, (BlockType)hash["WC-BT"])
		{
		}
		public override string AnalyticName {
			get {
				return "Matches";
			}
		}
		public override string INT_GetVisualStatus(ConditionStatus s) {
			switch(s){
				case ConditionStatus.Gizmos:
					return NameLookup.Challenges.Generic.Unknown;
				case ConditionStatus.Pause:
					return NameLookup.Challenges.PauseMenu.MatchColors;
				case ConditionStatus.Gameview:
					return Combine(NameLookup.Challenges.GameViewStatus.MatchColors_Main, NameLookup.Challenges.GameViewStatus.MatchColors_Repeat)+"{";
				case ConditionStatus.Objective:
					return Combine(LocalizationImporter.Get(NameLookup.Challenges.ObjectivePopup.MatchColors_Main), NameLookup.Challenges.ObjectivePopup.MatchColors_Repeat) + "{";
				case ConditionStatus.TallyLose:
					return NameLookup.Challenges.TallyLose.MatchColors;
				case ConditionStatus.TallyWin:
					return NameLookup.Challenges.TallyWin.MatchColors;
				case ConditionStatus.Paywall:
					return NameLookup.Challenges.Generic.Unknown;
				case ConditionStatus.DailyChallenge:
					return NameLookup.Challenges.DailyChallengeLookup.MatchColors;
				default:
					return "";
			}
		}

		/// <summary>
		/// Entries are joined by spaces, and a newline goes before the third entry, so four types
		/// come out as "A B\nC D".
		/// </summary>
		string Combine(string template, string repeat) {
			string text = "";
			for (int i = 0; i < Type.Count; i++) {
				if (i != 0) {
					if (i == 2) {
						text += "\n";
					} else {
						text += " ";
					}
				}
				// These fields feed the {c}, {m}, {d} and {t} delegates, so they must be set
				// before Parse(repeat) below.
				Current = Mathf.Clamp(Grid.CurrentVars.BlockCounter[(int)Type[i]], 0, (int)Amount[i]);
				Total = (int)Amount[i];
				Diff = Total - Current;
				// Spawned makes the sound and particle happen once per type, even though Combine
				// runs every time the status text is built.
				if (Diff == 0 && !Spawned[i]) {
					Spawned[i] = true;
					AudioLibrary.CreateAudio("ObjectiveComplete");
					TimedObject.Create(2.0f, ParticleCatalog.GetParticle("DCInGame", BecauseChanges.Active.ObjectiveIconPosition.position));
				}
				// The type label is the first character of the key's name, wrapped in parentheses.
				CType = "(" + Type[i].ToString()[0] + ")";
				text += Parse(repeat);
			}
			return template.Replace("{0}", text);
		}

		public override bool RunCondition() {
			bool met = true;
			for (int i = 0; i < Type.Count; i++) {
				// Uses unclamped counts. Once one type falls short, && skips the remaining checks
				// and met stays false.
				met = met && Grid.CurrentVars.BlockCounter[(int)Type[i]] >= (int)Amount[i];
			}
			return met;
		}

		public override float GP() {
			int All = 0;
			for (int i = 0; i < Amount.Count; i++) {
				All += (int)Amount[i];
			}
			int Sum = 0;
			for (int i = 0; i < Type.Count; i++) {
				// Clamping stops overshoot on one type from counting toward another. Targets 10
				// and 5 with counts 12 and 3 give 13 / 15.
				Sum += Mathf.Clamp(Grid.CurrentVars.BlockCounter[(int)Type[i]], 0, (int)Amount[i]);
			}
			return (float)Sum / (float)All;
		}

		public override string IconName {
			get {
				return "WattsMultiple";
			}
		}

		public override void Serialize(ref IDictionary hash) {
			int[] left = new int[Type.Count];
			for (int i = 0; i < Type.Count; i++) {
				// Negative remainders from overshoot are stored as 0.
				left[i] = (int)Amount[i] - Grid.CurrentVars.BlockCounter[(int)Type[i]];
				if (left[i] < 0) {
					left[i] = 0;
				}
			}
			Hashtable match = new Hashtable();
			for (int i = 0; i < Type.Count; i++) {
				match.Add(Type[i], left[i]);
			}
			hash.Add("WC-Match", match);
			hash.Add("WC-BT", (int)BlockTypes);
			base.Serialize(ref hash);
		}
	}
}
