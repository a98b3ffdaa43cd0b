/*
 * Checks two pieces of grid data. A GridSer written out with MiniJSON must read back through its
 * own Deserialize with equal fields and write out to the same text. Grid.BTA's colour keys must
 * each be a basic colour inside the Rainbow mask, while Rainbow itself and the listed special
 * kinds are not basic and share no bits with it.
 */
using System.Collections;
using System.Collections.Generic;
using EnumExtensions;
using Gridv2;
using MiniJSON;
using Xunit;

public class JsonTests
{
    [Fact]
    public void SavedGridReadsBackThroughItsReader()
    {
        GridSer grid = new GridSer { Level = 12, Score = 3400, GameState = 1, PFFID = "f1" };
        grid.Blocks.Add(new BlockSerialized { X = 2, Y = 5, Type = (int)BlockType.Red, Lives = 3 });
        // One whole number and one float go in. The asserts below compare them as boxed objects,
        // so each must come back as the same number type, not just the same value.
        grid.ConditionData = new Dictionary<string, object> { { "Moves", 7 }, { "Ratio", 0.5f } };

        string text = Json.Serialize(grid);
        GridSer back = new GridSer();
        back.Deserialize((IDictionary)Json.Deserialize(text));

        Assert.Equal(12, back.Level);
        Assert.Equal(3400, back.Score);
        Assert.Equal("f1", back.PFFID);
        Assert.Equal(2, back.Blocks[0].X);
        Assert.Equal(5, back.Blocks[0].Y);
        Assert.Equal(3, back.Blocks[0].Lives);
        Assert.Equal((int)BlockType.Red, back.Blocks[0].Type);
        Assert.Equal(7, back.ConditionData["Moves"]);
        Assert.Equal(0.5f, back.ConditionData["Ratio"]);
        // Writing the read-back grid gives the first text again, so no field is lost or changed on
        // the round trip.
        Assert.Equal(text, Json.Serialize(back));
    }

    [Fact]
    public void GridsColoursAreTheSevenRainbowBitsAndNoSpecialBlock()
    {
        // Seven keys, each passing both checks in the loop.
        Assert.Equal(7, Grid.BTA.Count);
        foreach (BlockType c in Grid.BTA.Keys)
        {
            Assert.True(Grid.IsBasicColor(c));
            Assert.True(BlockType.Rainbow.Has(c));
        }
        Assert.False(Grid.IsBasicColor(BlockType.Rainbow));
        foreach (BlockType s in new[] { BlockType.Black, BlockType.GridBlocker, BlockType.None, BlockType.Solid, BlockType.Quest })
        {
            Assert.False(Grid.IsBasicColor(s));
            // A zero mask result means these kinds carry no colour bit, so a test against Rainbow
            // never takes them for a colour.
            Assert.Equal(0, (int)(s & BlockType.Rainbow));
        }
    }
}
