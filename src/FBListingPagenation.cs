/*
 * Builds a row of page-indicator circles under Dragger and scales and fades them by their distance
 * from a scroll position. Reset replaces the circles and sets MinX and MaxX as the scroll range.
 * UpdateCompleteness maps a 0 to 1 ratio into that range, then sizes, fades and re-packs the
 * circles side by side. In the editor, the Clear and FillWith10 flags act as one-shot inspector
 * buttons.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class FBListingPagenation : MonoBehaviour
{
	public float MinX;

	public float MaxX;

	public float Spacing;

	public float MaxDistanceForLooks;

	public AnimationCurve AlphaCurve;

	public AnimationCurve ScaleCurve;

	public Color PlayerColor;

	public Color NonPlayerColor;

	public GameObject Dragger;

	public GameObject Prefab;

	public bool FillWith10;

	public bool Clear;

	private int amount;

	private List<GameObject> Circles = new List<GameObject>();

	public void Reset(int amount, int indexOfPlayer)
	{
		this.amount = amount;
		foreach (GameObject circle in Circles)
		{
			// Outside play mode Destroy is not allowed, so DestroyImmediate is used there.
			if (Application.isEditor && !Application.isPlaying)
			{
				Object.DestroyImmediate(circle);
			}
			else
			{
				Object.Destroy(circle);
			}
		}
		Circles.Clear();
		// With three pages or fewer, no circles are created.
		if (amount <= 3)
		{
			return;
		}
		// Three extra circles are made past amount and made fully transparent below.
		for (int i = 0; i < amount + 3; i++)
		{
			GameObject circle = NGUITools.AddChild(Dragger, Prefab);
			circle.SetActive(true);
			circle.transform.localPosition = new Vector3((float)i * Spacing, 0f, 0f);
			UIWidget widget = circle.GetComponentInChildren<UIWidget>();
			if (i == indexOfPlayer)
			{
				widget.color = PlayerColor;
			}
			else
			{
				widget.color = NonPlayerColor;
			}
			if (i >= amount)
			{
				widget.color = new Color(1f, 1f, 1f, 0f);
			}
			Circles.Add(circle);
		}
		// Example: amount 10 and Spacing 20 give MinX -180, so the range spans nine spacings.
		MinX = -1 * (amount - 1) * Spacing;
		MaxX = 0f;
	}

	public void UpdateCompleteness(float r)
	{
		float offset = 0f;
		float distance = 0f;
		// r 0 gives MaxX and r 1 gives MinX.
		float start = Mathf.Lerp(MaxX, MinX, r);
		float total = 0f;
		for (int i = 0; i < Circles.Count; i++)
		{
			offset = (float)i * Spacing + start;
			distance = Mathf.Clamp(Mathf.Abs(offset) / MaxDistanceForLooks, 0f, 1f);
			// Circles at or beyond MaxDistanceForLooks shrink to 0.001 instead of the curve value.
			Circles[i].transform.localScale = ((distance == 1f) ? 0.001f : ScaleCurve.Evaluate(distance)) * Vector3.one;
			if (i < amount)
			{
				Circles[i].GetComponentInChildren<UIWidget>().alpha = AlphaCurve.Evaluate(distance);
			}
			// Packs circles by their scaled widths. A scale of 0.5 with Spacing 20 adds 5 before
			// and 5 after the circle's centre.
			float halfWidth = Spacing * Circles[i].transform.localScale.x / 2f;
			total += halfWidth;
			Circles[i].transform.localPosition = new Vector3(total, 0f, 0f);
			total += halfWidth;
		}
		// r of -1 skips re-centring the parent and Dragger.
		if (r != -1)
		{
			Dragger.transform.parent.localPosition = new Vector3(total / 2f, 0f, 0f);
			Dragger.transform.localPosition = new Vector3(-total, 0f, 0f);
		}
	}

	private void Update()
	{
		if (Application.isEditor)
		{
			if (Clear)
			{
				Clear = false;
				foreach (GameObject circle in Circles)
				{
					Object.DestroyImmediate(circle);
				}
				Circles.Clear();
			}
			if (FillWith10)
			{
				FillWith10 = false;
				Reset(10, 0);
			}
		}
	}
}
