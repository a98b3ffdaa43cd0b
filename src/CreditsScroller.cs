/*
 * Auto-scrolls credits through a KineticScrolling. While idle it counts down a timer, then drags
 * the scroller along Direction with speed ramping up linearly over RampUpTime. A drag stops
 * auto-scroll for the rest of the focus, because it sets scrollCancelled. OnFocus resets the
 * position, the limits and all timers.
 */
using UnityEngine;

public class CreditsScroller : ScreenComponent
{
	public KineticScrolling Scroller;

	public Vector2 Direction;

	private float Timer = 2f;

	public float MaxWaitTime = 2f;

	public float RampUpTime = 0.5f;

	public float MaxY;

	private bool Pressed;

	private bool AutoScroll;

	private bool scrollCancelled;

	public float AutoSpeed = 2f;

	private float AutoRamp;

	private void Awake()
	{
		// Pins the horizontal range to zero, so only the Z limits, set from MaxY on focus, bound
		// the scroll.
		Scroller.MaxX = 0f;
		Scroller.MinX = 0f;
		Scroller.MinZ = 0f;
		// Reports a finger down while pressed or auto-scrolling, so the scroller's own gliding
		// does not take over.
		Scroller.GetFingerDown = delegate
		{
			if (!Pressed)
			{
				return AutoScroll;
			}
			return true;
		};
	}

	private void OnPress(bool pressed)
	{
		Pressed = pressed;
	}

	private void OnDrag(Vector2 delta)
	{
		delta = Vector2.Scale(delta, Direction);
		Scroller.OnDrag(delta);
		AutoScroll = false;
		AutoRamp = 0f;
		scrollCancelled = true;
	}

	public override void OnUpdate()
	{
		// The countdown runs only when neither pressed nor auto-scrolling, and not after a drag.
		if (!(Pressed || AutoScroll))
		{
			if (Timer <= 0f)
			{
				Timer = MaxWaitTime;
			}
			if (Timer > 0f && !scrollCancelled)
			{
				Timer -= Time.deltaTime;
				if (Timer <= 0f)
				{
					AutoScroll = true;
				}
			}
		}
		if (AutoScroll)
		{
			if (AutoRamp < RampUpTime)
			{
				AutoRamp += Time.deltaTime;
				if (AutoRamp > RampUpTime)
				{
					AutoRamp = RampUpTime;
				}
			}
			// Applied once per frame. With AutoSpeed 2 and RampUpTime 0.5, after 0.25 s each frame
			// drags by Direction * 1.
			Scroller.OnDrag(Direction * AutoSpeed * (AutoRamp / RampUpTime));
		}
		base.OnUpdate();
	}

	public override void OnFocus(System.Collections.IDictionary args)
	{
		Scroller.transform.localPosition = Vector2.zero;
		Scroller.MaxZ = MaxY;
		scrollCancelled = false;
		Timer = 2f;
		AutoRamp = 0f;
		AutoScroll = false;
		Scroller.sliding = Vector2.zero;
		base.OnFocus(args);
	}
}
