using UnityEngine;

/// <summary>
/// A boost button of the challenge tab: a GizsmoSelectButton whose selector is the tab's
/// Button_PlayChallenge, found beside it as the free-play buttons find their Gizmo_Selector.
/// </summary>
public class PaywallGizmoSelect : GizsmoSelectButton
{
	/// <summary>
	/// Ignored when locked or out of stock; the selector marks the button through SetEnabled.
	/// </summary>
	public override void Clicked ()
	{
		Button_PlayChallenge selector = transform.parent.GetComponentInChildren<Button_PlayChallenge>(true);
		if(selector && Gizmo.IsUnlocked(GizmoId) && Gizmo.GetCount(GizmoId) > 0)
		{
			if(IsSelected)
			{
				selector.RemoveFromSelection(this, true);
			}
			else
			{
				selector.AddToSelection(this);
			}
		}
	}
}
