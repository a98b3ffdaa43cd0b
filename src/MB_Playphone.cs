/*
 * Provides an Init entry point with an empty body, so calling it has no effect.
 */
using UnityEngine;

public class MB_Playphone
{
	public static void Init ()
	{
	}
}
