/*
 * Serves named scale and position curve sets taken from a prefab in Resources. The prefab is
 * loaded on the first Lookup access and indexed by CurveHolder.Name in a static dictionary that
 * every button animation shares.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimpleButtonAnimLib : MonoBehaviour 
{
	[System.Serializable]
	public class CurveHolder
	{
		public string Name = "Default";
		public AnimationCurve ScaleX = new AnimationCurve();
		public AnimationCurve ScaleY = new AnimationCurve();
		public AnimationCurve ScaleZ = new AnimationCurve();
		public bool AnimatePosition = false;
		/// <summary>
		/// Read only when AnimatePosition is true.
		/// </summary>
		public AnimationCurve PositionX;
		public AnimationCurve PositionY;
		public AnimationCurve PositionZ;
	}
	public CurveHolder[] ButtonAnims;

	private static SimpleButtonAnimLib Lib;
	private static CurveHolder[] _ButtonAnimsINST;

	/// <summary>
	/// On a load failure an empty array is returned; Lookup then caches an empty dictionary and
	/// does not retry.
	/// </summary>
	private static CurveHolder[] ButtonAnimsINST
	{
		get
		{
			if(!Lib)
			{
				GameObject prefab = Resources.Load("Animation/SimpleButtonAnim/SimpleButtonAnimLib") as GameObject;
				if(!prefab) 
				{
					Debug.LogError("Unable to load Prefab!");
					return new CurveHolder[0];
				}
				SimpleButtonAnimLib component = prefab.GetComponent<SimpleButtonAnimLib>();
				if(!component) 
				{
					Debug.LogError("Unable to load simpleanimlib!");
					return new CurveHolder[0];
				}
				Lib = component;
			}
			return Lib.ButtonAnims;
		}
	}
	private static Dictionary<string,CurveHolder> _Lookup = null;
	public static Dictionary<string,CurveHolder> Lookup
	{
		get
		{
			if(_Lookup == null)
			{
				CurveHolder[] c = ButtonAnimsINST;
				_Lookup = new Dictionary<string, CurveHolder>();
				for(int i = 0;i<c.Length;i++)
				{
					// Dictionary.Add throws if two curve sets share a Name.
					_Lookup.Add(c[i].Name,c[i]);
				}
			}
			return _Lookup;
		}
	}
}
