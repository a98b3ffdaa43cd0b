/*
 * Confirmation screen for a power-up aimed at ColorSucker.TBlock. Focus spawns a particle at that
 * block. Close and the back button destroy the particle and remove the screen. Accept does the
 * same, then after removal spends a GizmoInky charge and calls ColorSucker.FMHOD. When TBlock is
 * unset, OnFocus returns before calling base.OnFocus.
 */
using UnityEngine;

public class FMHODCheckScreen : ScreenComponent
{
	public GameObject Close;

	public GameObject Accept;

	private GameObject FMHODParticle;

	private void Awake()
	{
		if (Close)
		{
			// Handlers are added with +=, so they join any handlers already on the NotifyEvents.
			NotifyEvents.Create(Close, "ShortButton").OnClickEvent += delegate
			{
				if (FMHODParticle)
				{
					Object.Destroy(FMHODParticle);
				}
				ScreenManager.RemoveScreen(gameObject, null, true);
			};
		}
		if (Accept)
		{
			NotifyEvents.Create(Accept, "ShortButton").OnClickEvent += delegate
			{
				if (FMHODParticle)
				{
					Object.Destroy(FMHODParticle);
				}
				ScreenManager.RemoveScreen(gameObject, delegate
				{
					// Runs after removal: spends one charge, marks saves and redraws the power-up
					// buttons' counts.
					Defines.GizmoInky--;
					string store = NameLookup.Store.StoreIdentifiers.MistakeFreezer;
					string increment = NameLookup.Store.AnalyticNames.MistakeFreezer;
					CloudAndPrefs.MarkForSave = true;
					Button_Powerup.Used();
					ColorSucker.FMHOD();
				}, true);
			};
		}
	}

	private void OnBackButton()
	{
		if (FMHODParticle)
		{
			Object.Destroy(FMHODParticle);
		}
		ScreenManager.RemoveScreen(gameObject, null, true);
	}

	public override void OnFocus(System.Collections.IDictionary args)
	{
		if (!ColorSucker.TBlock)
		{
			return;
		}
		Vector3 position = ColorSucker.TBlock.transform.position;
		// Places the particle at the block's x and y with z forced to 0.
		FMHODParticle = MuckBuddieParticles.GetParticle("SmoreWifi", Color.white, new Vector3(position.x, position.y, 0f), 2);
		base.OnFocus(args);
	}
}
