/*
 * Turns its block into a white rainbow block and marks it special. A match, or destruction without
 * one, counts three toward the match condition and queues a timed P3_Event that carries a colour.
 * When that colour is Rainbow, a real colour is picked at random from the types on the grid.
 * InvokeJiggle picks instead from the level's allowed types and queues the event at once as a
 * jiggle.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Decoration_SM_P3 : Decoration
{
    bool Exploded = false;
    public Decoration_SM_P3()
        : base()
    {
        ID = 3;
        Name = "P3";
        OnAttach = Attach;
        OnDestory = Destroy;
        OnMatch = Match;
        OnRemove = Remove;
        OnDestory += Remove;
    }

    void Remove()
    {
        AttachedTo.IsSpecial = false;
    }

    void Attach(Block b)
    {
        AttachedTo = b;
        b.IsSpecial = true;
        AttachedTo.Type = BlockType.Rainbow;
        AttachedTo.BaseColor = (Color32)Color.white;
    }


    void Match(BlockType MatchColor)
    {
        Exploded = true;
        // A rainbow on rainbow match, or a destruction, has no real colour. One is drawn from the
        // distinct non-rainbow types found on the grid.
        if (MatchColor == BlockType.Rainbow)
        {
            List<BlockType> Colors = new List<BlockType>();

            for (int i = 0; i < Gridv2.Grid.GRID_WIDTH; i++)
                for (int j = 0; j < Gridv2.Grid.GRID_HEIGHT; j++)
                {
                    Block b = Gridv2.Grid.GetBlock(i, j, Gridv2.Grid.BlockReturn.GameBlock);
                    if(b && b.Type != BlockType.Rainbow && (!Colors.Contains(b.Type)))
                        Colors.Add(b.Type);
                }


            // If the grid holds no other colours, the colour falls back to Red.
            if (Colors.Count == 0)
                MatchColor = BlockType.Red;
            else
                MatchColor = Colors[UnityEngine.Random.Range(0, Colors.Count)];
        }
        Spawner.GameConditions.Update(ConditionType.Match, 3);
        Gridv2.Grid.AddTimedEvents(new Gridv2.GridEvents.P3_Event(AttachedTo, MatchColor));
    }
    public override void InvokeJiggle()
    {
        Exploded = true;
        // Integer Random.Range leaves out the upper bound, so every index of the allowed list can
        // be drawn and none past its end.
        BlockType btype = LevelParser.Loaded_Allowed("Last")[UnityEngine.Random.Range(0, LevelParser.Loaded_Allowed("Last").Count)];
        Gridv2.GridEvent jiggle = new Gridv2.GridEvents.P3_Event(AttachedTo, btype);
        jiggle.MarkAsJiggle();
        Gridv2.Grid.AddEvent(jiggle); 
    }

    void Destroy()
    {
        if (!Exploded)
            Match(BlockType.Rainbow);
    }
}
