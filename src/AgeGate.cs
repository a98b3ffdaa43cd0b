/*
 * Lets the player pick an age by dragging a vertical list of labels, with rubber-band edges,
 * deceleration after release and snapping to the nearest entry. The choice is then stored in
 * PlayerPrefs under "Age". Start builds one blank entry followed by 99 down to 1, and ResetAndSet
 * lays them out and sets the scroll limits. Drags feed a velocity in OnDragBelowThresh, and Update
 * integrates it into sliding. The OK button shows whenever the blank entry is not the nearest.
 */
using UnityEngine;
using System.Collections.Generic;

public class AgeGate : MonoBehaviour {
	public GameObject Template, OkButton, Scroller;
	
	public string OKButtonAnim;
	public float Spacing, MinY, MaxY, MaxSpeed, buffer = 40;
	
	public Vector2 veloc = Vector2.zero, 
		sliding = Vector2.zero;

	public float SpringStrength = 2;
	
	public AnimationCurve Dampening, Deceleration;
	
	bool Pressed, UpdatedThisFrame;
	float DecelerationTime;
	
	void Start () {
		NotifyEvents e = NotifyEvents.Create(OkButton, OKButtonAnim);
		e.OnClickEvent += OkClicked;
		
		List<GameObject> numbers = new List<GameObject>();
		numbers.Add(CreateAge(string.Empty));
		for(int i = 99; i > 0; i--)
		{
			numbers.Add(CreateAge(i.ToString()));
		}
		
		ResetAndSet(numbers, Spacing);
	}
	
	void OnPress(bool b)
	{
		Pressed = b;
		if(!b && LastCachedVeloc2 == Vector3.zero)
		{
			veloc = LastCachedVeloc2;
		}
	}
	
	Vector3 LastCachedVeloc1, LastCachedVeloc2;
	public Vector2 LastVelocity = Vector2.zero;
	
	/// <summary>
	/// Past an edge and still pulling outward, the drag is scaled by the Dampening curve read at
	/// the overshoot fraction of buffer. With buffer 40 and sliding.y 20 below MinY, the curve is
	/// read at 0.5. The per-frame drag is then turned into units per second and capped at MaxSpeed.
	/// </summary>
	void OnDragBelowThresh(Vector2 d)
	{
		d.x = 0; // No horizontal scrolling
		float fboarder;
		
		if(sliding.y < MinY && d.y < 0)
		{
			fboarder = (MinY - sliding.y) / buffer;
			fboarder = Mathf.Clamp(fboarder, 0, 1);
			d.y *= Dampening.Evaluate(fboarder);
		}
		else if(sliding.y > MaxY && d.y > 0)
		{
			fboarder = (sliding.y - MaxY) / buffer;
			fboarder = Mathf.Clamp(fboarder, 0, 1);
			d.y *= Dampening.Evaluate(fboarder);
		}
		
		LastCachedVeloc2 = LastCachedVeloc1;
		LastCachedVeloc1 = veloc;
		
		veloc = d / Time.deltaTime;
		
		if(Mathf.Abs(veloc.y) > MaxSpeed)
		{
			veloc.y = Mathf.Sign(veloc.y) * MaxSpeed;
		}
		
		UpdatedThisFrame = true;
		
		return;
	}
	
	public void CapSliding ()
	{
		if(sliding.y < MinY - buffer) veloc.y = 0;
		if(sliding.y > MaxY + buffer) veloc.y = 0;
		sliding.y = Mathf.Clamp (sliding.y, (MinY - buffer), (MaxY + buffer));
		return;
	}

	void Update () {
		sliding += veloc * Time.deltaTime;
		
		CapSliding ();
		
		if(Pressed)
		{
			// While the list is held and no drag arrived this frame, a zero drag is fed in, so the
			// list stops under the finger instead of coasting.
			if(!UpdatedThisFrame)
			{
				OnDragBelowThresh(Vector2.zero);
			}
			UpdatedThisFrame = false;
			DecelerationTime = 0;
		}
		else
		{
			Vector2 target;
			// Gradually reduce deceleration rate to zero velocity
			float DTime = Deceleration.keys[Deceleration.keys.Length - 1].time;
			if(DecelerationTime < DTime)
			{
				if(DecelerationTime == 0) LastVelocity = veloc;
				if(DecelerationTime < DTime) 
				{
					DecelerationTime += Time.deltaTime;
					if(DecelerationTime > DTime) DecelerationTime = DTime;
				}
				
				target = Vector2.zero;
				target.y = Mathf.Clamp(sliding.y, MinY, MaxY);
				
				if(target.y == MaxY || target.y == MinY)
				{
					veloc.y = LastVelocity.y = 0;
				}

				sliding = NGUIMath.SpringLerp(sliding, target, SpringStrength, Time.deltaTime);
				
				float time = Deceleration.Evaluate(DecelerationTime);
				
				veloc = Vector2.Lerp(Vector2.zero, LastVelocity, time);
				
				// Below 10 units per second the phase ends early, and the next frame starts
				// snapping to an entry.
				if(veloc.sqrMagnitude < 100) //10f squared
				{
					DecelerationTime = DTime;
				}
				
			}
			else
			{
				target = new Vector2(0, indexOfClosest() * -Spacing);
				sliding = NGUIMath.SpringLerp(sliding, target, SpringStrength, Time.deltaTime);
			}
		}
		
		Scroller.transform.localPosition = sliding;
		OkButton.SetActive(!(indexOfClosest() == 0));
	}
	
	/// <summary>
	/// Entries sit at index * Spacing, so the scroller offset divided by Spacing picks the entry at
	/// the origin. With Spacing 50 and y -130, the floor is 2 and the distances are 30 and 20, so
	/// the result is 3. The floor is capped at 98, which keeps the result within 0..99.
	/// </summary>
	int indexOfClosest()
	{
		float absPos = Mathf.Abs (Scroller.transform.localPosition.y);
		int lastIndex = (int)(absPos / Spacing);
		if((lastIndex + 1) >= 100)lastIndex = 98;
		float dist = absPos - (lastIndex * Spacing);
		float other = ((lastIndex + 1) * Spacing) - absPos;
		return dist <= other ? lastIndex : lastIndex + 1;
	}
	
	void OkClicked()
	{
		// Index 1 holds 99 and index 99 holds 1, so 100 minus the index recovers the label's age.
		int age = 100 - indexOfClosest();
		PlayerPrefs.SetInt("Age", age);
		ScreenManager.RemoveScreen(gameObject, null, true);
	}
	
	GameObject CreateAge(string name)
	{
		GameObject entry = NGUITools.AddChild(Scroller, Template);
		entry.transform.parent = Scroller.transform;
		entry.SetActive(true);
		entry.transform.localScale = Template.transform.localScale;
		entry.GetComponentInChildren<UILabel>().text = name;
		entry.name = name;
		return entry;
	}
	
	public void ResetAndSet(List<GameObject> Children, float Spacing)
	{
		float y = 0;
		GameObject child;
		for(int i = 0; i < Children.Count; ++i)
		{
			child = Children[i];
			child.transform.localPosition = new Vector3(0, y, 0);
			y += Spacing;
		}
		
		y -= Spacing;
		
		// With 100 entries, MinY is -99 * Spacing, the offset that brings the last entry to the
		// origin.
		MinY = -1 * y;
		MaxY = 0;
	}
}
