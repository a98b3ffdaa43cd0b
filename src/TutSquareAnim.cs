/*
 * Numbers tutorial placement squares and animates the lowest-numbered one still free of a block.
 * Each enabled instance registers in the static Squares map under its number. SetSprite moves the
 * registration to the number and grid position taken from its data. The instance held in Instance
 * drives the animation for all squares.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutSquareAnim : MonoBehaviour 
{
	int number = -1;
	
	public static Dictionary<int, Holder> Squares = new Dictionary<int, Holder>();
	static int CurrentSqares = 0;
	private Vector3 Data;
	private SpriteRenderer sr;
	static TutSquareAnim Instance;
	bool LegitSpawn;
	public void SetSprite(Vector3 data)
	{
		// Registered again under the number set here: OnEnable ran before it, under the old one.
		OnDisable();
		number = (int)data.x;
		Data = data;
		OnEnable();
		sr = GetComponentInChildren<SpriteRenderer>();
		if(number == 1)
			sr.sprite = null;
		else
			sr.sprite = AnimationLoader.Sprites["Placement" + number];
		LegitSpawn = true;
		Animations = GetComponentsInChildren<Animation>();
	}
	
	
	Animation[] Animations = new Animation[0];
	public void PlayAnim(string anim)
	{
		if(Animations[0].isPlaying) return;
		for (int i = 0; i < Animations.Length; i++) 
		{
			Animations[i].Play(anim);
		}
	}
	
	
	void Start()
	{
		Debug.Log("TutSqaureAnim Legit: " + LegitSpawn);
	}
	
	void Update () 
	{
		if(Instance == null) Instance = this;
		if(Instance == this)// Make sure lowest numbers are always animated first
		{
			int i = 1;
			// Numbers are checked from 1 up, and squares whose cell at Pos.y, Pos.z holds a game
			// block are skipped. The first free square plays its idle animation, and i is then
			// pushed past the count to leave the loop.
			while(Squares.ContainsKey(i)) 
			{
				Holder square = Squares[i];
				if(Gridv2.Grid.GetBlock((int)square.Pos.y, (int)square.Pos.z, Gridv2.Grid.BlockReturn.GameBlock) != null)
				{
					i++;
				}
				else
				{
					square.anim.PlayAnim("TutNumberIdle");
					i = Squares.Count + 10;
				}
			}
		}
	}
	
	public void OnDisable () 
	{
		if(Instance == this) Instance = null;
		if(Squares.ContainsKey(number) && Squares[number].anim == this)Squares.Remove(number);
		CurrentSqares--;
	}
	
	void OnEnable()
	{
		if(Squares.ContainsKey(number) == false)
			Squares.Add(number, new Holder() { Pos = this.Data, anim = this});
		CurrentSqares++;
	}
	
	void OnDestroy()
	{
		if(Squares.ContainsKey(number) && Squares[number].anim == this)Squares.Remove(number);
	}
	
	public struct Holder
	{
		public Vector3 Pos;
		public TutSquareAnim anim;
	}
}
