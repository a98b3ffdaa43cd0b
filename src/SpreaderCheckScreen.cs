using UnityEngine;

/// <summary>
/// Confirm screen "SpreaderCheck" of the spreader power-up, opened by Button_Powerup: Accept spends
/// one charge and sends the spreader over the top of the board, as FMHODCheckScreen does for the
/// freezer.
/// </summary>
public class SpreaderCheckScreen : ScreenComponent
{
	public GameObject Close;

	public GameObject Accept;

	private void Awake()
	{
		NotifyEvents.Create(Close, "ShortButton").OnClickEvent += delegate
		{
			ScreenManager.RemoveScreen(gameObject, null, true);
		};
		NotifyEvents.Create(Accept, "ShortButton").OnClickEvent += delegate
		{
			ScreenManager.RemoveScreen(gameObject, delegate
			{
				// Runs after removal, so the sweep starts with the board in view. The power-up
				// clears the top four rows, the Spreader's full sweep.
				Defines.GizmoVacuum--;
				CloudAndPrefs.MarkForSave = true;
				Button_Powerup.Used();
				Gridv2.Grid.AddEvent(new Gridv2.GridEvents.ForkZapper(Gridv2.GridEvents.ForkZapper.FType.Top4));
			}, true);
		};
	}
}
