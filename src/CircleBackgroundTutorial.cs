/*
 * Draws a spotlight-style tutorial background by writing a position and a magnitude into the
 * renderer's shared material, and can place a tutorial hand. The position comes from Pos when it
 * is set and levelTutorial is false, and from Dest otherwise. The magnitude is rewritten only when
 * CircleMag differs from its cached copy, mapped into the MinFade to MaxFade range. Because the
 * material is shared, these writes reach every renderer that uses it. ExecuteInEditMode makes
 * Update run in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CircleBackgroundTutorial : ScreenComponent
{
	public Transform Pos;

	public Vector3 Dest;

	public float CircleMag = 1f;

	public float MinFade = 0.05f;

	public float MaxFade = 10f;

	private float CachedCircleMag;

	public int refreshTimes = 2;

	public bool levelTutorial;

	private static GameObject _tutorialHand;

	public static GameObject TutorialHand
	{
		get
		{
			return _tutorialHand;
		}
	}

	public override void OnFocus(System.Collections.IDictionary args)
	{
		// Opens with a small spotlight; CachedCircleMag is set equal so Update does not rescale it
		// straight away.
		CachedCircleMag = CircleMag = 0.05f;
		GetComponent<Renderer>().sharedMaterial.SetFloat("_Mag", CircleMag);
		base.OnFocus(args);
	}

	private void Update()
	{
		if (Pos && !levelTutorial)
		{
			refreshTimes--;
			Vector3 position = Pos.position;
			GetComponent<Renderer>().sharedMaterial.SetVector("_VectorPos", new Vector4(position.x, position.y, 0f, 0f));
		}
		else
		{
			GetComponent<Renderer>().sharedMaterial.SetVector("_VectorPos", new Vector4(Dest.x, Dest.y, 0f, 0f));
		}
		if (CircleMag != CachedCircleMag)
		{
			CachedCircleMag = CircleMag;
			// Example: CircleMag 0.5 with MinFade 0.05 and MaxFade 10 writes 0.5 * 9.95 + 0.05 =
			// 5.025.
			GetComponent<Renderer>().sharedMaterial.SetFloat("_Mag", CircleMag * (MaxFade - MinFade) + MinFade);
		}
	}

	public void SetupFade(float mag, Vector3 pos, bool isGameAnchor)
	{
		// Chained assignment: CircleMag, its cache and MinFade all take the old MaxFade, then
		// MaxFade becomes mag. With old MaxFade 10 and mag 3, CircleMag 0 maps to 10 and 1 maps to
		// 3, and nothing is rewritten until CircleMag changes.
		CachedCircleMag = CircleMag = MinFade = MaxFade;
		MaxFade = mag;
		Dest = pos;
		if (isGameAnchor)
		{
			Vector3 uiPos = WorldToUI(Dest);
			Dest.y = uiPos.y;
			Dest.x = uiPos.x;
		}
	}

	public static Vector3 WorldToUI(Vector3 world)
	{
		return ScreenManager.MainUICamera.GetComponent<Camera>().ScreenToWorldPoint(Initalizer.MainGameCamera.WorldToScreenPoint(world));
	}

	public void SetupTutorialHand(Vector3 pos, string anim, Vector3 rot, Vector3 scale)
	{
		// Stored statically so other code can reach the hand through TutorialHand.
		_tutorialHand = MuckBuddieParticles.GetParticle("TutorialHand", Color.white, WorldToUI(pos), -1);
		_tutorialHand.transform.localEulerAngles = rot;
		_tutorialHand.transform.localScale = scale;
		_tutorialHand.transform.GetChild(0).GetComponent<Animation>().Play(anim);
	}
}
