/*
 * After a short delay scaled by Grid.AnimationSpeed, blackens the grid cell at pos once and resets
 * ColorSucker.TBlock to a black HeavyRock block. A block that is already black gains a life and a
 * marshmallow layer chosen by its new Lives. A plain block just becomes black. A cell without a
 * live block marks its bonus item black instead.
 */
using UnityEngine;
using Gridv2;

public class Infection : MonoBehaviour
{

	public Vector3 endPos;
	float Timer;
	float TimeToBarf = 0.75f;
	float ratio;
	float dif;
	Vector3 startPos;
	bool IdDestoryed = false;
	public Block b;
	public Vector3 pos;

	void Awake()
	{
		// Starts at 0.25, so at animation speed 1 it fires about a quarter second after spawning.
		Timer = TimeToBarf - 0.5f;
	}

	void Update()
	{
		if(IdDestoryed) return;
		Timer -= Time.deltaTime * Grid.AnimationSpeed;

		if(Timer < 0)
		{
			if(ColorSucker.TBlock != null && ColorSucker.TBlock.State != BlockState.Destoryed)
			{
				ColorSucker.TBlock.anim.Reset();
				ColorSucker.TBlock.Type = BlockType.Black;
				ColorSucker.TBlock.BaseColor = Color.white;
				ColorSucker.TBlock.ControlledBySucker = false;
				ColorSucker.TBlock.SetAnimationState("HeavyRock");
			}

			// pos is truncated to integer grid coordinates.
			b = Grid.GetBlock((int)pos.x,(int)pos.y,Grid.BlockReturn.GameBlock);

			if(b != null && b.State != BlockState.Destoryed )
			{

				b.BaseColor = Color.white;
				b.anim.Reset();
				b.SetAnimationState("HeavyRock");
				if(b.Type == BlockType.Black)
				{
					
					b.SetLives(b.Lives+1);
					// Lives 2, 3 and 4 each get their own fixed layer art and offset.
					if(b.Lives < 5)
					{
						if(b.Lives == 2)
						{
							// Depth falls by one per life, e.g. Lives 3 gives -5.
							b.anim.AddChild("Layer" + b.Lives,new Animv2Clip(){Depth = -(b.Lives+2),Start_Frame = "marshmallowL2",Anim = string.Empty,OffSet = new Vector3(0.01519728f,0.5112176f,0)},BlockType.Black,1);
						} else if(b.Lives == 3)
						{
							b.anim.AddChild("Layer" + b.Lives,new Animv2Clip(){Depth = -(b.Lives+2),Start_Frame = "marshmallowL3",Anim = string.Empty,OffSet = new Vector3(-0.02659583f,0.6365981f,0)},BlockType.Black,1);
						} else if(b.Lives == 4)
						{
                        b.anim.AddChild("Layer" + b.Lives,new Animv2Clip(){Depth = -(b.Lives+2),Start_Frame = "marshmallowL4",Anim = string.Empty,OffSet = new Vector3(-0.02659583f,0.7661012f,0)},BlockType.Black,1);
						} else {
							Console.Log("Didn't take into account " + b.Lives + " lives.");
						}
					}else{
						Console.Log("marshmallow lives = " + b.Lives);
						// Above 4 the art cycles by Lives % 3: 5→L2, 6→L3, 7→L4, 8→L2. layerSet
						// rises only on the L2 step, so each group of three shares one offset
						// step.
						if(b.Lives % 3 == 2)
						{
							b.layerSet++;
							b.anim.AddChild("Layer" + b.Lives,new Animv2Clip(){Depth = -(b.Lives+2),Start_Frame = "marshmallowL2",Anim = string.Empty,OffSet = new Vector3(0.01519728f,0.5112176f+(b.layerSet*b.chocOffset),0)},BlockType.Black,1);
						} else if(b.Lives % 3 == 0)
						{
							b.anim.AddChild("Layer" + b.Lives,new Animv2Clip(){Depth =  -(b.Lives+2),Start_Frame = "marshmallowL3",Anim = string.Empty,OffSet = new Vector3(-0.02659583f,0.6365981f+(b.layerSet*b.crackerOffset),0)},BlockType.Black,1);
						} else if(b.Lives % 3 == 1)
						{
						b.anim.AddChild("Layer" + b.Lives,new Animv2Clip(){Depth = -(b.Lives+2),Start_Frame = "marshmallowL4",Anim = string.Empty,OffSet = new Vector3(-0.02659583f,0.7661012f+(b.layerSet*b.gooOffset),0)},BlockType.Black,1);
						} else {
							Console.Log("Didn't take into account " + b.Lives + " lives.");
						}
					}
				}else{
					b.Type = BlockType.Black;
				}
			}else{
				// No live block is in the cell, so only a bonus item there can be affected.
				GridBonusItem GBI = GridBonus.Get((int)pos.x,(int)pos.y);
				if(GBI != null)
				{
					GBI.IsBlack = true;
				}
			}

			// Blocks any further work in Update; the component and object stay alive.
			IdDestoryed = true;
		}

	}

}
