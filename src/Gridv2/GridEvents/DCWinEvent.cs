/*
 * Sets Spawner.dcComplete as soon as the sequence is built. At 0.5s it plays a DCWin animation on
 * each remaining GoldenWattStuff object, at 1.0s it shows a centered ChallengeComplete particle
 * with a sound, and it holds until 2.5s.
 */
using UnityEngine;

namespace Gridv2.GridEvents
{
	public class DCWinEvent : GridEvent
	{
		public DCWinEvent () : base()
		{
		}

		public override void CreateEvents ()
		{
			Spawner.dcComplete = true;
			AE(new TimedEventCall (0.5f, (args) => {
				for (int i = 0; i < Spawner.GoldenWattStuff.Count; ++i) {
					// Unity's object bool check skips entries that are null or destroyed.
					if (Spawner.GoldenWattStuff [i]) {
						Spawner.GoldenWattStuff[i].GetComponentInChildren<Animation>().Play(Spawner.GoldenWattStuff[i].name + "DCWin");
					}
				}
			}));
			AE(new TimedEventCall (0.5f + 0.5f, (args) => {
				// An x of (GRID_WIDTH - 1) / 2 centers the particle over the column indices.
				var part = MuckBuddieParticles.GetParticle("ChallengeComplete", Color.white, new Vector3((Grid.GRID_WIDTH - 1) / 2f, Grid.GRID_HEIGHT / 2f, -6f), 2);
				part.transform.localScale *= Initalizer.LastZoom;
				TimedObject.Create(3f, part);
				AudioLibrary.CreateAudio("PopupSFX");
			}));
			AE (new TimedEvent (2.5f));
			base.CreateEvents ();
		}
	}
}
