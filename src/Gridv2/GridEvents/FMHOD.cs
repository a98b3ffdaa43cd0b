/*
 * SpawnParticleAndWait shows a named particle at time 0, scaled by the last zoom and optionally
 * with a sound, then holds until its lifetime ends. FMHOD resets Spawner.InkyType at build time,
 * plays a sound and particle at 1s, clears the block at the given cell at 2s, and runs until 6s.
 */
using System;
using UnityEngine;

namespace Gridv2.GridEvents
{
	public class SpawnParticleAndWait : GridEvent
	{
		private float time;
		private string ParticleName;
		private Vector3 pos;
		private bool sound;
		public SpawnParticleAndWait(string Name, float Time, Vector3 pos, bool sfx = false):base()
		{
			this.pos = pos;
			time = Time;
			ParticleName = Name;
			sound = sfx;
		}

		public override void CreateEvents ()
		{
			AE (new TimedEventCall (0f, (args) => {
				var part = MuckBuddieParticles.GetParticle(ParticleName, Color.white, pos, 2);
				part.transform.localScale *= Initalizer.LastZoom;
				TimedObject.Create(time, part);
				if (sound) AudioLibrary.CreateAudio("PopupSFX");
			}));
			// The end marker at the particle's lifetime makes the sequence last exactly that long.
			AE (new TimedEvent (time));
			base.CreateEvents ();
		}
	}

	public class FMHOD : GridEvent
	{
		private Vector3 pos;
		public FMHOD(Vector3 Position):base()
		{
			pos = Position;
		}

		public override void CreateEvents ()
		{
			// This runs when the events are built, not when the sequence reaches any time.
			Spawner.InkyType = 0;
			Console.Log ("Set Inky Type to 0");
			AE (new TimedEventCall (1f, (args) => {
				AudioLibrary.CreateAudio("FMHOD");
				TimedObject.Create(3f, MuckBuddieParticles.GetParticle("FMHOD", Color.white, (Vector3)args[0], -1));
			}, pos));
			AE (new TimedEventCall (2f, (args) => {
				var vpos = (Vector3)args[0];
				// Position components are truncated to int to index the lookup.
				var block = Grid.BlockLookUp[(int)vpos.x, (int)vpos.y];
				if (block != null)
				{
					// Removes all remaining lives before destroying the block.
					block.DecrementLife(block.Lives);
					Grid.DestoryBlock(block);
				}
			}, pos));
			AE (new TimedEvent (6f));
			base.CreateEvents ();
		}
	}
}
