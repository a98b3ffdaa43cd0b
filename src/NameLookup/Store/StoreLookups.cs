/*
 * Gives each purchasable item three parallel names: an analytics name, a store product identifier
 * and a button catalog name. The same field name links an item across the three classes, so adding
 * an item means adding a field to each. The values differ per table. For example, PotatoBombs is
 * "Birthday_Blaster", "powerup_4" and "CherryBombs".
 */
using UnityEngine;

namespace NameLookup.Store
{
	public static class AnalyticNames
	{
		/// <summary>
		/// Analytics values do not follow the field names, so search by value when tracing an event
		/// back to its item.
		/// </summary>
		public static string Paywall = "PayWall";
		public static string MoreMoves5 = "More_Moves_5";
		public static string MoreMoves = "Save_Me";
		public static string EnergyFill = "Life_Fill";
		public static string ColorSwap = "Color_Swap";
		public static string StaticDischarge = "Biscuit_Bomb";
		public static string SuperCharged = "Super_Chargers";
		public static string PotatoBombs = "Birthday_Blaster";
		public static string FreezeTime = "Hit_Snooze";
		public static string Donuts = "Jelly_Donuts";
		public static string ScoreMult = "Score_Multiplier";
		public static string BlobZapper = "Roaster";
		public static string MistakeFreezer = "FMHoD";
		/// <summary>
		/// Phase3Boost is empty here and in StoreIdentifiers, but ButtonCatalogNames gives it
		/// "icon_p3boost".
		/// </summary>
		public static string Phase3Boost = string.Empty;
		public static string ForkZapper = "Spreader";
		public static string MarshmallowNegator = "MarshmallowMuncher";
		public static string RainbowGenerator = "RainingRainbows";
	}

	public static class StoreIdentifiers
	{
		/// <summary>
		/// The powerup_ numbers are not contiguous and do not follow field order. For example,
		/// MoreMoves5 is powerup_20 and ForkZapper is powerup_11.
		/// </summary>
		public static string Paywall = "gatepass_1";
		public static string MoreMoves5 = "powerup_20";
		public static string MoreMoves = "extra_1";
		public static string EnergyFill = "recharge_1";
		public static string ColorSwap = "powerup_1";
		public static string StaticDischarge = "powerup_2";
		public static string SuperCharged = "powerup_3";
		public static string PotatoBombs = "powerup_4";
		public static string FreezeTime = "powerup_5";
		public static string Donuts = "powerup_6";
		public static string ScoreMult = "powerup_7";
		public static string BlobZapper = "powerup_8";
		public static string MistakeFreezer = "powerup_9";
		public static string Phase3Boost = string.Empty;
		public static string ForkZapper = "powerup_11";
		public static string MarshmallowNegator = "powerup_15";
		public static string RainbowGenerator = "powerup_16";
	}
	/// <summary>
	/// This class has no Paywall field, so a lookup that reads all three tables by the same field
	/// cannot do so for Paywall.
	/// </summary>
	public static class ButtonCatalogNames
	{
		public static string MoreMoves5 = "SpawnMoves5";
		/// <summary>
		/// MoreMoves and ForkZapper share the value "Spreader" here, so the catalog name alone does
		/// not tell the two items apart.
		/// </summary>
		public static string MoreMoves = "Spreader";
		public static string EnergyFill = "EnergyFill";
		public static string ColorSwap = "ColorSwap";
		public static string StaticDischarge = "StaticDischarge";
		public static string SuperCharged = "SuperCharged";
		public static string PotatoBombs = "CherryBombs";
		public static string FreezeTime = "FreezeTime";
		public static string Donuts = "Donuts";
		public static string ScoreMult = "ScoreMult";
		public static string BlobZapper = "Roaster";
		/// <summary>
		/// This differs in case from the analytics value "FMHoD", and case-sensitive string
		/// comparisons treat the two as different.
		/// </summary>
		public static string MistakeFreezer = "FMHOD";
		public static string Phase3Boost = "icon_p3boost";
		public static string ForkZapper = "Spreader";
		public static string MarshmallowNegator = "Muncher";
		public static string RainbowGenerator = "Rainbows";
	}
}
