/*
 * Gathers, at Awake, the OnFocus of child ScreenComponents, inactive ones included, into one
 * multicast delegate that RunInit invokes with shared args.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;

public class ComponentSubscription : MonoBehaviour
{
	void Awake()
	{
		ScreenComponent[] AfterOnFocus = GetComponentsInChildren<ScreenComponent>(true);
		foreach(var afterComp in AfterOnFocus)
		{
			
			// Only classes that declare OnFocus themselves are subscribed; an override inherited
			// from a parent class is skipped.
			if(afterComp.GetType().GetMethod("OnFocus").DeclaringType == afterComp.GetType())
			{
				Subs += new OnFocusSub(afterComp.OnFocus);
			}
		}
	}

	delegate void OnFocusSub(IDictionary args);

	OnFocusSub Subs;
	public void RunInit(IDictionary args)
	{
		if(Subs != null) Subs(args);
	}

}
