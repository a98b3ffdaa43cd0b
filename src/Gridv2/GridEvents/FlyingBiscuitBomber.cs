/*
 * Schedules a biscuit bomber strike at one grid position. At time 0 it spawns a biscuit particle
 * kept for BuscuitLife seconds and plays its sound. At 2.49 s it shakes the camera and runs
 * Bomb.BombExplode at that spot with a rainbow type. A 3.25 s timed event keeps the event open
 * past the 3 s particle.
 */
using UnityEngine;

using Gridv2;

namespace Gridv2.GridEvents
{
    public class FlyingBiscuitBomber : GridEvent
    {

        Vector2 Pos;
        float TimeStampForEvents = 2.49f;

        float BuscuitLife = 3.0f;
        float EventLifeTime = 3.25f;

        public FlyingBiscuitBomber(Vector2 pos)
        {
            this.Pos = pos;

        }

        public override void CreateEvents()
        {

            AE(new TimedEventCall(0, (args => { TimedObject.Create(BuscuitLife, MuckBuddieParticles.GetParticle("Buscuit", Color.white, Pos, 2)); })));
            AE(new TimedEventCall(0, TimedEventCall.DefaultCreateAudio, "BiscuitBomber"));
            AE(new TimedEventCall(TimeStampForEvents, (args => { CameraShake.Shake(); })));
            // The float position is truncated to integer cell coordinates, so (3.7, 5.2) explodes
            // at cell (3, 5).
            AE(new TimedEventCall(TimeStampForEvents, Bomb.BombExplode,
                (int)Pos.x, (int)Pos.y, BlockType.Rainbow, 1f));
            AE(new TimedEvent(EventLifeTime));
            base.CreateEvents();
        }
    }
}
