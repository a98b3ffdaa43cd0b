/*
 * Shows a tutorial overlay around one item. OnFocus takes the target transform, the fade value and
 * Type from args and shows only the object matching Type (0 to 3). Clicks close it only when the
 * TransitionManager is stable.
 */
using UnityEngine;
using System.Collections;

public class GenericTutorial : ScreenComponent 
{
	public CircleBackgroundTutorial Background;


	public GameObject CherryBomb;
	public GameObject FriendAssist3;
	public GameObject FriendAssist20;

	public GameObject Gizmo;

	Transform pos;
	public override void Clicked()
	{
		if (GetComponent<TransitionManager>().State!=TransitionState.Stable)
		{
			return;
		}
		ScreenManager.RemoveScreen(gameObject);
		base.Clicked();
	}
	int Type;

	int refreshTimes;

	public override void OnFocus(IDictionary args)
	{
		pos = (Transform)args["Pos"];
		Background.Pos = pos;
		Background.MinFade = (float)args["Value"];

		// OnUpdate moves the shown object onto the target for the next ten updates only, keeping
		// this overlay's z; after that the object stays put.
		refreshTimes = 10;

		Type = (int)args["Type"];

		CherryBomb.SetActive(Type == 0);

		FriendAssist3.SetActive(Type == 1);

		FriendAssist20.SetActive(Type == 2);

		Gizmo.SetActive(Type == 3);

		base.OnFocus(args);
	}

	public override void OnUpdate()
	{
		if (refreshTimes==0)
		{
			return;
		}

		refreshTimes--;



		var itemPos = pos.position;

		itemPos.z = transform.position.z;

		switch(Type)
		{
		case 0:
			CherryBomb.transform.position = itemPos;
			break;
		case 1:
			FriendAssist3.transform.position = itemPos;
			break;
		case 2:
			FriendAssist20.transform.position = itemPos;
			break;
		case 3:
			Gizmo.transform.position = itemPos;
			break;
		}
		base.OnUpdate();
	}
}
