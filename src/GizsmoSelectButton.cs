/*
 * One gizmo slot in a selection row: it shows the gizmo's icon, count and check mark, and toggles
 * its selection with a Gizmo_Selector found near it. SetId assigns the gizmo and activates the
 * slot, and UpdateState redraws from Gizmo's unlock and count data after every change. Clicking an
 * unlocked gizmo in stock toggles it; with no stock it opens the purchase overlay, whose callback
 * clicks again after a purchase.
 */
using UnityEngine;

public class GizsmoSelectButton : ScreenComponent
{
	public int GizmoId = -1;
	
	Gizmo_Selector Selector;
	
	public bool IsSelected;
	
	public Transform IconPosition;
	
	public UISprite SpriteComp;
	
	public ToolTip TP;
	public UILabel Count;
	
	string LastName = string.Empty;
	
	public int StoreObj;
	string DefaultBGName;
	public UISprite BackgroundSprite;
	
	public GameObject Check;
	
	public GameObject Plus;
	
	GameObject Icon;
	public GameObject IconGroup, NumberGroup;
	
	void Start()
	{
		// Searched from the parent downward.
		Selector = transform.parent.GetComponentInChildren<Gizmo_Selector>();
	}
	
	void Awake()
	{
		
		// Captured in Awake, before UpdateState can swap in the locked sprite, so unlocking
		// restores the original background.
		DefaultBGName = BackgroundSprite.spriteName;
	}
	
	void OnEnable()
	{
		
		
		
		
		UpdateState();
		// OnEnable runs before Start, so the selector may also need finding here.
		if(!Selector)
		{
			Selector = transform.parent.GetComponentInChildren<Gizmo_Selector>();
		}
		OnEnableChange();
	}
	
	public void Callback(bool bought)
	{
		if(bought)
		{
			Clicked ();
		}
		UpdateState();
	}
	
	public void UpdateState ()
	{
		int count = Gizmo.GetCount(GizmoId);
		IsEnabled = Gizmo.IsUnlocked(GizmoId);
		
		if(!IsEnabled)
			count = 0;
		
		string sprite = string.Empty;
		if(IsEnabled)
		{
			sprite = VisualStuff.GizmoIconLookup[GizmoId];
			// The icon is rebuilt only when the sprite name changes; LastName is cleared while
			// locked so that unlocking builds a fresh one.
			if(sprite != LastName)
			{
				if(Icon)
					Destroy(Icon);
				Icon = ButtonCatalog.Get (IconPosition, sprite);
				LastName = sprite;
			}
			BackgroundSprite.spriteName = DefaultBGName;
		}
		else
		{
			LastName = string.Empty;
			if(Icon)
				Destroy(Icon);
			BackgroundSprite.spriteName = "powerup_locked";
		}
		
		
		NumberGroup.SetActive(IsEnabled);
		Plus.SetActive(false);
		// The check shows only when the gizmo is unlocked, selected and in stock; a selected gizmo
		// at zero shows none.
		Check.SetActive(IsEnabled && IsSelected && count > 0);
		// Shows Gizmo's own count; while locked, the number group is hidden anyway.
		Count.text = Gizmo.GetCount(GizmoId).ToString();
	}
	
	public void SetId (int id)
	{
		GizmoId = id;
		this.StoreObj = Gizmo.GetStoreOBJ(id);
		TP.TooltipID = Gizmo.GetTooltipID(id);
		TP.IsEnabled = Gizmo.IsUnlocked(id);
		gameObject.SetActive(true);
		UpdateState();
	}
	
	public override void OnEnableChange ()
	{
		UpdateState();
	}
	
	public void SetEnabled (bool selected)
	{
		IsSelected = selected;
		UpdateState();
	}
	
	public override void Clicked ()
	{
		// Ignored without a selector or when locked; with zero stock the purchase overlay offers
		// its store item, and a purchase picks it through Callback.
		if(Selector && Gizmo.IsUnlocked(GizmoId) && Gizmo.GetCount(GizmoId) > 0)
		{
			// State is flipped and redrawn before the selector is told of it.
			IsSelected = !IsSelected;

			UpdateState();
			if(IsSelected)
			{
				Selector.AddToSelection(this);
			}
			else
			{
				Selector.RemoveFromSelection(this, true);
			}
			
			
		}
		else if(Selector && Gizmo.IsUnlocked(GizmoId) && StoreObj != -1)
		{
			ScreenManager.AddScreen("PurchaseOverlay", new System.Collections.Hashtable() {{"OBJ", StoreObj}, {"SuccessCallback", new DelegateHolder<bool>(Callback)}});
		}
	}
}
