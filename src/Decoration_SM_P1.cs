/*
 * Marks its block as special and fires the block's P1 effect once. A match, or destruction before
 * any match, counts one toward the match condition and queues a timed P1_Event that carries vert.
 * InvokeJiggle queues the same event at once, flagged as a jiggle.
 */
using UnityEngine;

public class Decoration_SM_P1 : Decoration
{
    bool Exploded = false;
    public bool vert = false;

    public Decoration_SM_P1(bool vert) : base()
    {
        this.vert = vert;
        ID = 1;
        if (vert)
        {
            ID = 1;
            Name = "P1Vert";
        }
        else
        {
            ID = 101;
            Name = "P1Horz";
        }
        OnAttach = Attach;
        OnDestory = Destroy;
        OnMatch = Match;
        OnRemove = Remove;
        // Remove is added after Destroy, so the unfired match is queued before the block loses its
        // special flag.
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
        // Exploded lets the event fire only once, whether it comes from a match, from destruction
        // or after a jiggle.
        if (Exploded) return;
        Exploded = true;
        Spawner.GameConditions.Update(ConditionType.Match, 1);
        Gridv2.Grid.AddTimedEvents(new Gridv2.GridEvents.P1_Event(AttachedTo, vert));
    }
    public override void InvokeJiggle()
    {
        Exploded = true;
        Gridv2.GridEvent jiggle = new Gridv2.GridEvents.P1_Event(AttachedTo, vert);
        jiggle.MarkAsJiggle();
        Gridv2.Grid.AddEvent(jiggle);
    }

    void Destroy()
    {
        if (!Exploded)
            Match(BlockType.None);
    }
}
