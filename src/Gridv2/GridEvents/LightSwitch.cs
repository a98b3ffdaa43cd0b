/*
 * Moves the light-switch marks from the current blocks to new blocks chosen by the parent
 * condition. Blocks[i] is paired with NewDestinations[i]. At time 0 it plays a sound, shows a
 * particle on the old block and draws a zap to the new block. At 0.3 s the parent removes the
 * animation from the old block and adds it to the new one, with a second particle there.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gridv2.GridEvents
{
    public class LightSwitch : GridEvent
    {
        List<Block> Blocks;
        Condition.LightSwitch Parent;
        public LightSwitch(List<Block> Current, Condition.LightSwitch parent)
        {
            Blocks = Current;
            Parent = parent;
        }
        public override void CreateEvents()
        {
            // This list is indexed with every i of Blocks, so it needs at least as many entries as
            // Blocks.
            List<Block> NewDestinations = Parent.GetNewDestinations();
            for(int i = 0; i < Blocks.Count; i++)
            {
                AE(new TimedEventCall(0, TimedEventCall.DefaultCreateAudio, "FlickerJump"));
                AE(new TimedEventCall(0, TimedEventCall.DefaultCreateParticle, 2f, "LightSwitch_1", Blocks[i]));

                AE(new TimedEventCall(0, delegate (object[] args)
                {
                    // args[1] is the old block's position captured when the event was built; the
                    // zap ends at the new block's position when the call runs.
                    Zapper.Create(.15f, .3f, (Vector3)args[1], ((Block)args[0]).transform.position);

                }, NewDestinations[i], Blocks[i].transform.position));
                AE(new TimedEventCall(.3f, Parent.RemoveAnimStuff, Blocks[i]));
                AE(new TimedEventCall(.3f, TimedEventCall.DefaultCreateParticle, 2f, "LightSwitch_2",  NewDestinations[i]));
                AE(new TimedEventCall(.3f, Parent.AddAnimStuff, NewDestinations[i]));
            }
            base.CreateEvents();
        }
    }
}
