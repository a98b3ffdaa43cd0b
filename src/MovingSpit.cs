/*
 * Moves this object from its spawn position to endPos over TimeToSpit, scaled by
 * Grid.AnimationSpeed and only during Play. On arrival it spawns a splat that is stored in
 * ColorSucker.ColorSuckerSplat and timed for four seconds, then destroys itself after one second.
 */
using UnityEngine;
using Gridv2;
using System.Collections.Generic;
public class MovingSpit : MonoBehaviour
{
	ColorSucker Inky;
	const float TimeToSpit = 0.35f;
	float Timer;
	public Vector3 endPos;
	public static Color32 SplatColor;
	Vector3 StartP;
	GameObject g = null;
	bool IdDestoryed = false;
	bool ResetAnim = false;

	public static List<MovingSpit> Alive = new List<MovingSpit>();

	void Awake()
	{
		Timer = TimeToSpit;
	}

	void Start()
	{
		StartP = this.transform.position;
	}
	
	void Update()
	{
		// Runs before the finished check, so even a landed spit removes the splat once no sucker
		// exists.
		if(!ColorSucker.CurrentSucker)
		{
			if(ColorSucker.ColorSuckerSplat)
			{
				Object.Destroy(ColorSucker.ColorSuckerSplat,0);
			}
		}
			
		if(IdDestoryed) return;
		if(Spawner.GameOverStage != GameState.Play) return;
		Timer -= Time.deltaTime * Grid.AnimationSpeed;

		float Ratio = Timer / TimeToSpit;
		if(Ratio < 0) Ratio = 0;
		// Ratio goes from 1 to 0, so the position moves from StartP to endPos.
		this.transform.position = Vector3.Lerp(endPos,StartP,Ratio);
		
		if(Ratio == 0)
		{
			ColorSucker.ColorSuckerSplat = MuckBuddieParticles.GetParticle("SmoreSplat",SplatColor,endPos,-1);
			Gridv2.TimedObject.Create(4.0f,ColorSucker.ColorSuckerSplat);

			IdDestoryed = true;
			Object.Destroy(this.gameObject,1.0f);
		}
	}

}
