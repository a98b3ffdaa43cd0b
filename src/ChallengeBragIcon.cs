/*
 * Rebuilds the challenge icon each time the screen gains focus: the old icon is destroyed, and a
 * run on the daily challenge seed shows the next condition under the next label while other runs
 * show the current one. The chosen condition feeds the tooltip and names the icon fetched from
 * ButtonCatalog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChallengeBragIcon : ScreenComponent
{

	private GameObject Icon;
	public Transform IconPos;
	public ToolTip TP;
	public GameObject currentLabel;
	public GameObject nextLabel;
	public override void OnFocus(IDictionary args)
	{
		if (Icon)
		{
			UnityEngine.Object.Destroy(Icon);
		}

		ICondition cond;
		if (Spawner.currentSeed == DailyChallengeMAnager.Seed)
		{
			cond = DailyChallengeMAnager.GetTempNextCondition();
			nextLabel.SetActive(true);
			currentLabel.SetActive(false);
		}
		else
		{
			cond = DailyChallengeMAnager.GetTempCondition(false);
			nextLabel.SetActive(false);
			currentLabel.SetActive(true);
		}

		if(TP)
		{
			TP.TooltipID = cond.TooltipId;
			TP.condition = cond;
		}

		if (IconPos)
		{
			Icon = ButtonCatalog.Get(IconPos, cond.IconName);
			Icon.transform.localEulerAngles = Vector3.zero;
		}
	}

}
