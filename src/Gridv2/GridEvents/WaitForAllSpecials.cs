/*
 * Triggers a list of special blocks one at a time at priority 101. Each run skips disposed or
 * event-destroyed entries, removes the first live one, and calls OnMatch with its own type. If any
 * remain, it re-adds itself to the grid's events. base.CreateEvents runs only when a pass finds no
 * live special. AllowRun always returns true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Gridv2.GridEvents
{
    public class WaitForAllSpecials : GridEvent
    {
        List<Block> Specials = new List<Block>();
        public WaitForAllSpecials(List<Block> list)
        {
            Priority = 101;
            Specials = list;
        }

        public override bool AllowRun()
        {
            return true;
        }

        public override void CreateEvents()
        {
            for(int i = 0; i < Specials.Count; i++)
            {
                Block special = Specials[i];
                if (special.Disposed || special.DestroyedByEvent || special == null)
                {
                    continue;
                }
                // The special is removed before the event re-queues itself, so each later run
                // starts on the next one.
                Specials.Remove(special);
                special.OnMatch(special.Type);
                if (Specials.Count > 0)
                {
                    Grid.AddEvent(this);
                }
                return;
            }

            base.CreateEvents();
        }
    }
}
