/*
 * Drives an in-game power-up button: it shows the locked or unlocked icon and the stock count held
 * in Defines, and on click uses one or opens a purchase overlay. Type picks both the unlock flag
 * and the stock counter, through matching switches in UpdateState and Run. Most types open a
 * follow-up screen when used; the extra-moves type spends stock itself and adds moves or time to
 * the level's losing condition. A purchase reports to OnSuccess, which refreshes and runs again,
 * and the static Used action refreshes every live button.
 */
using UnityEngine;
using System;

public class Button_Powerup : ScreenComponent
{
	public enum B_P_Type
	{
		Bomb_ColorPicker,
		KingBuddy_StaticDischarge,
		MoreMoves5,
		Spreader,
		FMHOD
	}
	
	public string SuccessScreen;
	public B_P_Type Type;
	/// <summary>
	/// The store item that the purchase overlay offers when there is no stock; -1 for none.
	/// </summary>
	public int StoreObj = -1;
	/// <summary>
	/// Static and shared: every instance subscribes in Awake until it is destroyed, so invoking Used
	/// refreshes all power-up buttons at once. It starts empty, so it can be invoked before any
	/// button has woken.
	/// </summary>
	public static Action Used = delegate { };
	
	
	public GameObject IconEnabled;
	public UISprite IconDisabled;
	public string Enabled, Disabled;
	public UILabel Count;
	
	GameObject Icon;
	
	public GameObject PlusGroup, CountGroup, SpriteGroup;
	
	float TargetAlpha = 1f;
	
	public override void Clicked ()
	{
		// Clicks are ignored while the grid is running an event or is dirty.
		if(Gridv2.Grid.RunningEvent || Gridv2.Grid.IsDirty)
			return;
		// A locked power-up (its lock sprite shown) is not used, whatever its stock.
		UpdateState(true);
		if(!IconDisabled.enabled)
			Run();
	}
	
	Action used;
	
	void Awake()
	{
		// Kept in a field so that OnDestroy unsubscribes this same delegate instance; a new lambda
		// would not match.
		used = () => 
		{
			UpdateState(true);
		};
		Used += used;
	}
	
	void OnDestroy()
	{
		Used -= used;
	}
	
	public override void OnUpdate ()
	{
		// On the in-game boost tutorial level, with static discharge unlocked and in-game
		// power-ups allowed, every update asks TutorialScreen to check for its "Powerup" tutorial.
		if(Type == B_P_Type.KingBuddy_StaticDischarge && (BoolLookup.Get(BoolType.UnlockedStaticDischarge) && 
			BoolLookup.Get(BoolType.AllowInGamePowerUps) && Defines.CurrentLevel == VisualStuff.Tutorial_InGameBoost_Level))
		{
			TutorialScreen.CheckForTutorial("Powerup", 53);
		}
		
		
		base.OnUpdate ();
	}
	
	void OnEnable()
	{
		// The old icon is destroyed first, so repeated enables do not stack icons.
		if(Icon)
			Destroy(Icon);
		if(Type == B_P_Type.MoreMoves5)
		{
			// Timed levels get the "TimedMove15" icon and others "SpawnMoves5"; it then replaces
			// IconEnabled, so UpdateState toggles it.
			if(Spawner.GameConditions.LC != null && Spawner.GameConditions.LC is Condition.Timed)
			{
				Icon = ButtonCatalog.Get(SpriteGroup.transform, "TimedMove15");
			}
			else
			{
				Icon = ButtonCatalog.Get(SpriteGroup.transform, "SpawnMoves5");
			}
			IconEnabled = Icon;
		}
		
		
		
		UpdateState(true);
	}
	
	public override void OnEnableChange ()
	{
		UpdateState(false);
		base.OnEnableChange ();
	}
	
	public void UpdateState(bool emmidiate = false)
	{
		int count;
		BoolType boolLookup;
		
		switch(Type)
		{
		case B_P_Type.KingBuddy_StaticDischarge:
			boolLookup = BoolType.UnlockedStaticDischarge;
			count = Defines.Static_Discharge;
			break;
		case B_P_Type.MoreMoves5:
			boolLookup = BoolType.UnlockedMoreMoves;
			count = Defines.Moves5;
			break;
		case B_P_Type.FMHOD:
			boolLookup = BoolType.UnlockedFMHOD;
			count = Defines.GizmoInky;
			break;
		case B_P_Type.Bomb_ColorPicker:
			boolLookup = BoolType.UnlockedColorSwap;
			count = Defines.Color_Swap;
			break;
		case B_P_Type.Spreader:
			boolLookup = BoolType.UnlockedSpreader;
			count = Defines.GizmoVacuum;
			break;
		// An unknown Type falls back to the ShowPassButton flag with a count of zero.
		default:
			boolLookup = BoolType.ShowPassButton;
			count = 0;
			break;
		}
		
		bool unlocked = BoolLookup.Get(boolLookup);
		IconEnabled.SetActive(unlocked);
		IconDisabled.enabled = !unlocked;
		
		// The count group is always shown and the plus group always hidden, even at zero stock.
		CountGroup.SetActive(true);
		PlusGroup.SetActive(false);
		Count.text = count.ToString();
		
		
	}
	
	void Run()
	{
		int count = 0;
		
		switch (Type)
		{
		case B_P_Type.KingBuddy_StaticDischarge:
			count = Defines.Static_Discharge;
			break;
		case B_P_Type.MoreMoves5:
			count = Defines.Moves5;
			break;		
		case B_P_Type.FMHOD:
			count = Defines.GizmoInky;
			break;
		case B_P_Type.Bomb_ColorPicker:
			count = Defines.Color_Swap;
			break;
		case B_P_Type.Spreader:
			count = Defines.GizmoVacuum;
			break;
		default:
			count = 0;
			break;
		}
		
		// With zero stock nothing is used: the purchase overlay offers StoreObj, and a purchase
		// runs it through OnSuccess.
		if(count > 0)
		{
			switch (Type)
			{
			case B_P_Type.KingBuddy_StaticDischarge:
				ScreenManager.AddScreen(SuccessScreen);
				break;
			case B_P_Type.MoreMoves5:
				// Only MoreMoves5 spends stock here; the others open a screen. E.g. on a timed
				// level with Moves5 at 2, it drops to 1 and TimeRemaining grows by 10; on a
				// spawn-count level Count grows by 5.
				Defines.Moves5--;
				string pId = NameLookup.Store.StoreIdentifiers.MoreMoves5;
				string analytic = NameLookup.Store.AnalyticNames.MoreMoves5;
				
				if(Spawner.GameConditions.LC is Condition.Timed)
				{
					(Spawner.GameConditions.LC as Condition.Timed).TimeRemaining += 10;
				}
				else if (Spawner.GameConditions.LC is Condition.SpawnCount)
				{
					(Spawner.GameConditions.LC as Condition.SpawnCount).Count += 5;
				}
				break;
			case B_P_Type.FMHOD:
				ScreenManager.AddScreen("FMHoDcheck");
				break;
			case B_P_Type.Bomb_ColorPicker:
				ScreenManager.AddScreen(SuccessScreen);
				break;
			case B_P_Type.Spreader:
				ScreenManager.AddScreen("SpreaderCheck");
				break;
			}
		}
		else if(StoreObj != -1)
		{
			// OnSuccess is wrapped in a DelegateHolder so that the overlay can report the result
			// back.
			ScreenManager.AddScreen("PurchaseOverlay", new System.Collections.Hashtable() {{"OBJ", StoreObj}, {"SuccessCallback", new DelegateHolder<bool>(OnSuccess)}});
		}
		UpdateState(false);
		
		
	}
	
	public void OnSuccess(bool bought)
	{
		Console.Log(Type + ":" + bought);
		UpdateState(false);
		
		
		// A purchase re-enters Run, which now reads the new stock; a failed one only refreshes.
		if(bought)
		{
			Run();
		}
	}
}
