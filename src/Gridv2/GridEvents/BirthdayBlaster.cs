/*
 * For each position in turn, the block there plays SpOneUp at 0.1s and is ranked up at 0.4333s,
 * and an end marker follows 0.5s later. Each next position is offset by 0.2s. RankUp spawns a
 * particle, sets decoration 5, restarts the animation partway and plays a sound.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gridv2.GridEvents
{
	public class BirthdayBlaster : GridEvent
	{
		private List<Vector2> Positions = new List<Vector2> ();

		public BirthdayBlaster (List<Vector2> pos) : base()
		{
			Positions = pos;
		}

		public override void CreateEvents ()
		{
			float time = 0f;
			foreach (var pos in Positions)
			{
				// The block is looked up when the sequence is built, not when its events fire.
				var block = Grid.BlockLookUp [(int)pos.x, (int)pos.y];
				AE (new TimedEventCall (time + 0.1f, (args) => { var b = (Block)args[0]; b.anim.Override ("SpOneUp", false); }, block));
				AE (new TimedEventCall (time + 0.4333f, RankUp, block));
				// Extends the sequence 0.5s past the rank-up of this block.
				AE (new TimedEvent (time + 0.4333f + 0.5f));
				// The third position, with time 0.4, gets events at 0.5, 0.8333 and 1.3333.
				time += 0.2f;
			}
			base.CreateEvents ();
		}

		private void RankUp(object[] args)
		{
			var block = (Block)args[0];
			TimedObject.Create (2f, ParticleCatalog.GetParticle ("BDBlaster", block.transform.position));
			block.SetDecorationId (5);
			block.anim.Override ("SpOneUp", false);
			// Moves playback to 10/30 s into the clip instead of its start.
			block.anim.GetComponent<Animation> () ["SpOneUp"].time = 10f / 30f;
			AudioLibrary.CreateAudio ("BirthdayBlasterBirth");
		}
	}
}
