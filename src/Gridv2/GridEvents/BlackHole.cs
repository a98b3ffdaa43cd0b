/*
 * Removes a single block outright. If the block still has lives, all of them are taken at once, it
 * is flagged as destroyed by an event, and three timed calls are queued through AE:
 * MatchEvent.MatchBlock with a path and duration, a fly-away animation with smoke for non-special
 * blocks, and a burn sound. Non-special blocks get a random seven-point path rising above them and
 * a 1.2 second duration. Special blocks get an empty path and zero time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Gridv2.GridEvents
{
	public class BlackHole : GridEvent
	{

		Block b;

		public BlackHole(Block b)
		{
			this.b = b;
		}

		public override void CreateEvents()
		{
			if(b.Lives > 0)
			{
				// Passing the current Lives as the amount drops the count to zero in one call,
				// whatever it was.
				b.DecrementLife(b.Lives);
				b.DestroyedByEvent = true;
				if (Spawner.IsJigglin) Console.Log("Destroying: " + b.Pos_X + ":" + b.Pos_Y, b);
                float time = 1.2f;

				List<Vector3> positions = new List<Vector3>();
	            if (!b.IsSpecial)
	            {
		            for (int i = 0; i < 3; i++)
		            {
			            // Each pass picks a side (-1 or 1) and an integer offset from 1 to 7. It
			            // adds a point 10+2i above the block and a second point twice as far
			            // sideways at 5+2i, so three passes give six points.
			            int side = (UnityEngine.Random.Range(-10f, 10f) < 0) ? -1 : 1;
			            float amount = UnityEngine.Random.Range(1, 8);
			            positions.Add(b.transform.position + new Vector3(amount * side, 10 + 2 * i, 0));
			            positions.Add(b.transform.position + new Vector3(amount * side * 2, 5 + 2 * i, 0));
		            }
		            // The seventh point extends the last segment by 5 units in its own direction.
		            // For example, points (-3,14) then (-6,9) lead to a final point about 2.6
		            // units further along that line.
		            Vector3 direction = (positions[positions.Count - 1] - positions[positions.Count - 2])
			            .normalized;
		            positions.Add((direction * 5) + positions[positions.Count - 1]);
	            }
	            else
	            {
		            time = 0f;
	            }
	            AE(new TimedEventCall(0, MatchEvent.MatchBlock, b, b.Type, false, 0, positions, time));
				if (!b.IsSpecial)
				{
					AE(new TimedEventCall(0, delegate(object[] a)
					{
						Block tempBlock = (Block)a[0];
						tempBlock.anim.LockSorting = -100;
						tempBlock.anim.FindUpVect = true;
						tempBlock.anim.Override("StoveFlyAway", false);
						GameObject smoke = ParticleCatalog.GetParticle("VortexDestory");
						ParticleSystem ps = smoke.transform.GetChild(0).GetComponent<ParticleSystem>();
						// Emission starts off; RestartEmission below waits one frame, clears the
						// system and turns emission back on.
						ps.enableEmission = false;
						smoke.transform.parent = tempBlock.transform.GetChild(0);
						smoke.transform.localPosition = new Vector2(0, -0.5f);
						b.SetParticle(smoke, "StoveSmoke");
					}, b));
				}
				AE(new TimedEventCall(0f, TimedEventCall.DefaultCreateAudio, "StoveBurn"));
			}
			base.CreateEvents();
		}



		IEnumerator RestartEmission(ParticleSystem ps)
		{
			yield return 0;
			ps.Clear();
			ps.enableEmission = true;
		}


	}
}
