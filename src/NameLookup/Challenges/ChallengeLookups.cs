/*
 * Holds per-screen string tables for challenge objectives. Each static class has one field per
 * objective kind and a GET_Lookup dictionary keyed by GET_Types. Values are either key-like
 * strings named after the class and field, such as "TallyWin_Score", or short templates with brace
 * tokens such as {c}, {m}, {d}, {t} and {0}. An empty string means that screen has no text for
 * that objective kind. Every field is a mutable public static, so an assignment anywhere changes
 * what every reader of that table sees.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NameLookup.Challenges
{
	/// <summary>
	/// Unlike the other tables, Generic is not a static class, so it can be instantiated even
	/// though it declares only static members.
	/// </summary>
	public class Generic
	{
		public static string Unknown = string.Empty;
		public static string MinimumScoreDisplay_Pause = "Generic_MinimumScoreDisplay_Pause";
		public static string FreePlayBanner = "Generic_FreePlayBanner";
	}

	public static class TallyLose
	{
		public static string Score = "TallyLose_Score";
		public static string Jelly = "TallyLose_Jelly";
		public static string Flicker = "TallyLose_Flicker";
		/// <summary>
		/// Marshmallow, Smores, Stages and Combo are empty here, so these objective kinds have no
		/// loss-tally text.
		/// </summary>
		public static string Marshmallow = string.Empty;
		public static string Smores = string.Empty;
		public static string Stages = string.Empty;
		public static string Combo = string.Empty;

		/// <summary>
		/// All five keys map to empty strings. Reading a GET_Types value outside these five through
		/// the indexer throws KeyNotFoundException, while TryGetValue returns false instead.
		/// </summary>
		public static Dictionary<GET_Types, string> GET_Lookup = new Dictionary<GET_Types, string> {
			{ GET_Types.BoardClear, string.Empty },
			{ GET_Types.Phase1, string.Empty },
			{ GET_Types.Phase2, string.Empty },
			{ GET_Types.Phase3, string.Empty },
			{ GET_Types.Special_Combos, string.Empty },
		};
		/// <summary>
		/// This table has a single MatchColors entry, while GameViewStatus and ObjectivePopup split
		/// it into Main and Repeat strings.
		/// </summary>
		public static string MatchColors = "TallyLose_MatchColors";
	}

	public static class TallyWin
	{
		public static string Score = "TallyWin_Score";
		public static string Jelly = "TallyWin_Jelly";
		public static string Flicker = "TallyWin_Flicker";
		public static string Marshmallow = string.Empty;
		public static string Smores = string.Empty;
		public static string Stages = string.Empty;
		public static string Combo = string.Empty;

		public static Dictionary<GET_Types, string> GET_Lookup = new Dictionary<GET_Types, string> {
			{ GET_Types.BoardClear, string.Empty },
			{ GET_Types.Phase1, string.Empty },
			{ GET_Types.Phase2, string.Empty },
			{ GET_Types.Phase3, string.Empty },
			{ GET_Types.Special_Combos, string.Empty },
		};
		/// <summary>
		/// Timed and Spawn appear only here and in GameViewStatus. Code that reads them from
		/// another table will not compile.
		/// </summary>
		public static string Timed = "{c}";
		public static string Spawn = "{c}";
		public static string MatchColors = "TallyWin_MatchColors";
	}

	public static class GameViewStatus
	{
		/// <summary>
		/// Score shows only the {m} token, while every other objective here uses the two-token
		/// "{c}/{m}" form.
		/// </summary>
		public static string Score = "{m}";
		public static string Jelly = "{c}/{m}";
		public static string Flicker = "{c}/{m}";
		public static string Marshmallow = "{c}/{m}";
		public static string Smores = "{c}/{m}";
		public static string Stages = "{c}/{m}";
		public static string Combo = "{c}/{m}";

		/// <summary>
		/// Every key shares the same "{c}/{m}" template, so changing the display of one GET_Types
		/// value means editing its entry alone.
		/// </summary>
		public static Dictionary<GET_Types, string> GET_Lookup = new Dictionary<GET_Types, string> {
			{ GET_Types.BoardClear, "{c}/{m}" },
			{ GET_Types.Phase1, "{c}/{m}" },
			{ GET_Types.Phase2, "{c}/{m}" },
			{ GET_Types.Phase3, "{c}/{m}" },
			{ GET_Types.Special_Combos, "{c}/{m}" },
		};
		public static string Timed = "{c}";
		public static string Spawn = "{c}";
		/// <summary>
		/// MatchColors_Main uses the positional "{0}" token rather than a named one. Whatever fills
		/// it must handle that form, not the {c}/{m} replacement.
		/// </summary>
		public static string MatchColors_Main = "{0}";
		/// <summary>
		/// The tokens sit directly next to each other with no separator, unlike ObjectivePopup's
		/// "{t} {m}", which has a space and a different second token.
		/// </summary>
		public static string MatchColors_Repeat = "{t}{d}";
	}

	public static class ObjectivePopup
	{
		public static string Jelly = "ObjectivePopup_Jelly";
		public static string Score = "ObjectivePopup_Score";
		public static string Flicker = "ObjectivePopup_Flicker";
		/// <summary>
		/// The array order is plain, singular, plural, as the key suffixes show. Readers index by
		/// position, so reordering it swaps the wording. DailyChallengeLookup keeps the same order.
		/// </summary>
		public static string[] Marshmallow = new string[] { "ObjectivePopup_MarshmallowPlain", "ObjectivePopup_MarshmallowSingular", "ObjectivePopup_MarshmallowPlural" };
		public static string Smores = "ObjectivePopup_Smores";
		public static string Stages = "ObjectivePopup_Stages";
		public static string Combo = "ObjectivePopup_Combo";

		/// <summary>
		/// The keys follow the pattern class name, field name, then enum member.
		/// </summary>
		public static Dictionary<GET_Types, string> GET_Lookup = new Dictionary<GET_Types, string> {
			{ GET_Types.BoardClear, "ObjectivePopup_GET_Lookup_GET_Types_BoardClear" },
			{ GET_Types.Phase1, "ObjectivePopup_GET_Lookup_GET_Types_Phase1" },
			{ GET_Types.Phase2, "ObjectivePopup_GET_Lookup_GET_Types_Phase2" },
			{ GET_Types.Phase3, "ObjectivePopup_GET_Lookup_GET_Types_Phase3" },
			{ GET_Types.Special_Combos, "ObjectivePopup_GET_Lookup_GET_Types_Special_Combos" },
		};
		public static string MatchColors_Main = "ObjectivePopup_MatchColors_Main";
		public static string MatchColors_Repeat = "{t} {m}";
	}

	public static class PauseMenu
	{
		public static string Jelly = "PauseMenu_Jelly";
		public static string Score = "PauseMenu_Score";
		public static string Flicker = "PauseMenu_Flicker";
		/// <summary>
		/// Every objective here except Jelly, Score, Flicker and MatchColors uses the bare "{d}"
		/// template, including all GET_Lookup entries.
		/// </summary>
		public static string Stages = "{d}";
		public static string Combo = "{d}";
		public static string Smores = "{d}";
		public static string Marshmallow = "{d}";

		public static Dictionary<GET_Types, string> GET_Lookup = new Dictionary<GET_Types, string> {
			{ GET_Types.BoardClear, "{d}" },
			{ GET_Types.Phase1, "{d}" },
			{ GET_Types.Phase2, "{d}" },
			{ GET_Types.Phase3, "{d}" },
			{ GET_Types.Special_Combos, "{d}" },
		};
		public static string MatchColors = "PauseMenu_MatchColors";
	}

	/// <summary>
	/// Unlike the tally tables, this class has a non-empty key for every objective kind.
	/// </summary>
	public static class DailyChallengeLookup
	{
		public static string Jelly = "DailyChallengeLookup_Jelly";
		public static string Score = "DailyChallengeLookup_Score";
		public static string Flicker = "DailyChallengeLookup_Flicker";
		public static string Stages = "DailyChallengeLookup_Stages";
		public static string Combo = "DailyChallengeLookup_Combo";
		public static string Smores = "DailyChallengeLookup_Smores";
		public static string[] Marshmallow = new string[] { "DailyChallengeLookup_MarshmallowPlain", "DailyChallengeLookup_MarshmallowSingular", "DailyChallengeLookup_MarshmallowPlural" };

		public static Dictionary<GET_Types, string> GET_Lookup = new Dictionary<GET_Types, string> {
			{ GET_Types.BoardClear, "DailyChallengeLookup_GET_Lookup_GET_Types_BoardClear" },
			{ GET_Types.Phase1, "DailyChallengeLookup_GET_Lookup_GET_Types_Phase1" },
			{ GET_Types.Phase2, "DailyChallengeLookup_GET_Lookup_GET_Types_Phase2" },
			{ GET_Types.Phase3, "DailyChallengeLookup_GET_Lookup_GET_Types_Phase3" },
			{ GET_Types.Special_Combos, "DailyChallengeLookup_GET_Lookup_GET_Types_Special_Combos" },
		};
		public static string MatchColors = "DailyChallengeLookup_MatchColors";
	}
}
