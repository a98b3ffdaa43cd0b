/*
 * Marks its block as special. The first match, or destruction without a match, counts two toward
 * the match condition and queues a timed P2_Event. InvokeJiggle queues a P2_Event right away,
 * marked as a jiggle. Exploded stops a second firing.
 */
using UnityEngine;

public class Decoration_SM_P2 : Decoration
{
    bool Exploded = false;

    public Decoration_SM_P2() : base()
    {
        ID = 2;
        Name = "P2";
        OnAttach = Attach;
        OnDestory = Destroy;
        OnMatch = Match;
        OnRemove = Remove;
        // This runs after Destroy, so the block is still special while a missed match is queued.
        OnDestory += Remove;
    }

    void Remove()
    {
        AttachedTo.IsSpecial = false;
    }

    void Attach(Block b)
    {
        b.IsSpecial = true;
        AttachedTo = b;
    }

    void Match(BlockType MatchColor)
    {
        if (Exploded) return;
        Exploded = true;
        Spawner.GameConditions.Update(ConditionType.Match, 2);
        Gridv2.Grid.AddTimedEvents(new Gridv2.GridEvents.P2_Event(AttachedTo));
    }
    public override void InvokeJiggle()
    {
        Exploded = true;
        Gridv2.GridEvent jiggle = new Gridv2.GridEvents.P2_Event(AttachedTo);
        jiggle.MarkAsJiggle();
        Gridv2.Grid.AddEvent(jiggle);
    }

    void Destroy()
    {
        if (!Exploded)
            Match(BlockType.None);
    }
}
