/*
 * Holds one text label per store item, read through static fields, and some labels differ from
 * their field names.
 */
namespace NameLookup.Store
{
	public static class DisplayNames
	{
		/// <summary>
		/// These fields are static but neither const nor readonly, so any code can reassign them at
		/// runtime and later reads see the new text.
		/// </summary>
		public static string Paywall = "Pay Wall";
		public static string MoreMoves5 = "More Moves";
		/// <summary>
		/// MoreMoves and MoreMoves5 hold different labels, so the two items show under separate
		/// names.
		/// </summary>
		public static string MoreMoves = "Save Me";
		public static string EnergyFill = "Life_Fill";
		public static string ColorSwap = "Color_Swap";
		public static string StaticDischarge = "Cherry_Bomb";
		public static string SuperCharged = "Super_Chargers";
		public static string PotatoBombs = "Cherry_Bombs";
		public static string FreezeTime = "Hit_Snooze";
		public static string Donuts = "Jelly_Donuts";
		public static string ScoreMult = "Score_Multiplier";
		public static string BlobZapper = "Roaster";
		public static string MistakeFreezer = "FMHoD";
		public static string Phase3Boost = "";
		public static string ForkZapper = "Spreader";
	}
}
