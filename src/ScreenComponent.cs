/*
 * Base behaviour for clickable screen elements. When OnClick is called, it can play an animation
 * first, using either a SimpleButtonAnimation on the same object or the legacy Animation clip
 * named by PlayAnimation. With locking on, the screen's buttons are disabled and Clicked waits
 * until the animation time reaches clickTime. Update polls the animation, fires the delayed click,
 * re-enables the buttons, and leaves the clip on its final pose once playback stops. Subclasses
 * react through OnUpdate, OnEnableChange, OnFocus and Clicked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenComponent : MonoBehaviour
{
	public bool Main_Debug;

	public bool DefaultEnabled = true;

	public string PlayAnimation = string.Empty;

	public bool LockButtonsWhilePlayingAnimation = true;

	/// <summary>
	/// A 2-second clip gives clickTime 0.5, so a locked click fires half a second in.
	/// </summary>
	private float AnimationWaitRatio = 0.25f;

	private bool CheckForPlay;

	private bool CheckForEvent;

	private float clickTime;

	/// <summary>
	/// Mirrors DefaultEnabled so that Update notices writes that bypass IsEnabled, such as
	/// inspector edits, and still raises OnEnableChange.
	/// </summary>
	private bool cachedEnabled = true;

	private SimpleButtonAnimation _SBA;

	private bool TriedToFindSBA;

	public bool IsEnabled
	{
		get
		{
			return DefaultEnabled;
		}
		set
		{
			if (Main_Debug)
			{
				Console.Log(value, this);
			}
			// OnEnableChange runs only when the value actually changes.
			if (DefaultEnabled != value)
			{
				DefaultEnabled = value;
				OnEnableChange();
			}
			else
			{
				DefaultEnabled = value;
			}
			cachedEnabled = DefaultEnabled;
		}
	}

	private SimpleButtonAnimation SBA
	{
		get
		{
			// GetComponent is tried once. If no component exists, later reads return null without
			// searching again.
			if (!_SBA && !TriedToFindSBA)
			{
				TriedToFindSBA = true;
				_SBA = GetComponent<SimpleButtonAnimation>();
			}
			return _SBA;
		}
	}

	public void Update()
	{
		if (cachedEnabled != DefaultEnabled)
		{
			OnEnableChange();
			cachedEnabled = DefaultEnabled;
		}
		if (PlayAnimation != string.Empty && (CheckForPlay || CheckForEvent))
		{
			float animTime = 0f;
			if (SBA)
			{
				animTime = SBA.time;
			}
			else if (GetComponent<Animation>() && GetComponent<Animation>()[PlayAnimation] != null)
			{
				animTime = GetComponent<Animation>()[PlayAnimation].time;
			}
			bool isPlaying = false;
			if (SBA)
			{
				isPlaying = SBA.enabled;
			}
			else if (GetComponent<Animation>() && GetComponent<Animation>()[PlayAnimation] != null)
			{
				isPlaying = GetComponent<Animation>().IsPlaying(PlayAnimation);
			}
			// Fires once playback time reaches clickTime. The buttons are re-enabled before
			// Clicked runs.
			if (LockButtonsWhilePlayingAnimation && clickTime <= animTime && CheckForEvent)
			{
				CheckForEvent = false;
				ScreenManager.EnableButtonsOn(base.gameObject, true);
				Clicked();
			}
			if (Main_Debug)
			{
				Console.Log(CheckForPlay + ":" + animTime + ":" + clickTime, base.gameObject);
			}
			// When playback has stopped, a legacy clip is sampled at its full length with weight 1
			// and then disabled, so the object rests on the last frame.
			if (!isPlaying)
			{
				if (SBA)
				{
					SBA.Stop();
					SBA.Sample();
				}
				else if (GetComponent<Animation>() && GetComponent<Animation>()[PlayAnimation] != null)
				{
					GetComponent<Animation>()[PlayAnimation].weight = 1f;
					GetComponent<Animation>()[PlayAnimation].enabled = true;
					GetComponent<Animation>()[PlayAnimation].time = GetComponent<Animation>()[PlayAnimation].length;
					GetComponent<Animation>().Sample();
					GetComponent<Animation>()[PlayAnimation].weight = 0f;
					GetComponent<Animation>()[PlayAnimation].enabled = false;
				}
				CheckForPlay = false;
			}
		}
		OnUpdate();
	}

	public virtual void OnUpdate()
	{
	}

	public virtual void OnEnableChange()
	{
	}

	public virtual void OnFocus(IDictionary args)
	{
	}

	private void OnClick()
	{
		if (!IsEnabled)
		{
			return;
		}
		// A click while CheckForPlay is still set skips the animation and calls Clicked at once.
		if (PlayAnimation != string.Empty && !CheckForPlay)
		{
			if (SBA)
			{
				clickTime = SBA.MaxTime * AnimationWaitRatio;
			}
			else if (GetComponent<Animation>() && GetComponent<Animation>()[PlayAnimation] != null)
			{
				clickTime = GetComponent<Animation>()[PlayAnimation].length * AnimationWaitRatio;
			}
			else
			{
				// With no animation source, clickTime 0 lets a locked click fire on the next
				// Update.
				clickTime = 0f;
			}
			CheckForPlay = true;
			if (LockButtonsWhilePlayingAnimation)
			{
				CheckForEvent = true;
				ScreenManager.DisableButtonsOn(base.gameObject, true);
			}
			else
			{
				Clicked();
			}
			if (SBA)
			{
				SBA.Play();
			}
			else if (GetComponent<Animation>() && GetComponent<Animation>()[PlayAnimation])
			{
				// Restarts the clip by enabling its state from time 0 instead of calling Play.
				GetComponent<Animation>()[PlayAnimation].time = 0f;
				GetComponent<Animation>()[PlayAnimation].weight = 1f;
				GetComponent<Animation>()[PlayAnimation].enabled = true;
			}
		}
		else
		{
			Clicked();
		}
	}

	public virtual void Clicked()
	{
	}
}
