/*
 * On focus, unlocks one boost for free. The type comes from the level's entry in the power-up
 * unlock table, except for level -1 when the persistent FreePlayPlay value is at least 2, which
 * uses the fork zapper. The matching product's overlay is shown and the others are hidden. Its
 * amount is granted, and its gizmo is marked first-activated unless the product is static
 * discharge or color swap. A save is then flagged, and a warning is logged if no product matches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UnlockBoost : ScreenComponent {
	
	
	public List<ProductLookup> Products = new List<ProductLookup>();
	public override void OnFocus (IDictionary args) {
		int Level = (int)args["Level"];
		StoreDefinitions.ProductType type;
		if(Level == -1 && MB_Analytics.LookAndGetPersistant("FreePlayPlay") >= 2) { type = StoreDefinitions.ProductType.ForkZapper; } 
		else {type = VisualStuff.PowerUpUnlock[Level];}
		bool Found = false;
		for(int i = 0; i < Products.Count; i++) {
			if(Products[i].Type == type) {
				Found = true;
				if(Products[i].Overlay) { Products[i].Overlay.SetActive(true); }
				AudioLibrary.CreateAudio("BoostUnlocked");
				Store.UnlockForFree(new StoreObj() { Amount = Products[i].Amount, GameEnumType = (int)Products[i].Type, CurrencyID = 0});
				if(Products[i].Type != StoreDefinitions.ProductType.StaticDischarge && Products[i].Type != StoreDefinitions.ProductType.ColorSwap) {
					int gid = Gizmo.ReversePtLookup[Products[i].Type];
					Gizmo_Selector.AddFirstActivated(gid);
				}
				CloudAndPrefs.MarkForSave = true;
			} else if(Products[i].Overlay) {
				Products[i].Overlay.SetActive(false);
			}
		}
		if(!Found) {
			Console.LogWarning("Unable to find Product \""+type+"\" in the unlock screen products!");
		}
	}
	
	/// <summary>
	/// Pairs a product type with its overlay and the amount granted when it is unlocked.
	/// </summary>
	[System.Serializable]
	public class ProductLookup {
		public StoreDefinitions.ProductType Type;
		public GameObject Overlay;
		public int Amount;
		public ProductLookup() {}
		public string AnalyticName = string.Empty;
	}
}
