using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Gridv2;
using Gridv2.GridEvents;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class SpawnerTests : EngineTest, IDisposable
{
    List<string> Errors = new List<string>();

    /// <summary>
    /// The timers the grid keeps are let go while their objects still live, and the screens'
    /// state is left as a start finds it.
    /// </summary>
    public void Dispose()
    {
        Spawner.Clear(true);
        Gizmo.SetSelectedGizmos(new int[0]);
        Debug.Logged = null;
        ScreenManager.currentState = string.Empty;
        ScreenManager._TopScreenName = "Init";
    }

    /// <summary>
    /// A 6x8 board in the Game state with the session's view, the given conditions and the
    /// blocks laid out by rows from the bottom ('R' red, 'B' blue, 'G' green, '.' none); pieces
    /// come red and the player has tapped to start.
    /// </summary>
    void Play(ICondition wc, ICondition lc, params string[] rows)
    {
        Debug.Logged = (type, text) =>
        {
            if (type == LogType.Exception)
            {
                Errors.Add(text);
            }
        };
        if (ParticleCatalog.ParticleLookup.Count == 0)
        {
            IEnumerator init = ParticleCatalog.Init();
            while (init.MoveNext())
            {
            }
        }
        if (Animv2Def.Lookup.Count == 0)
        {
            IEnumerator init = Animv2Def.Init();
            while (init.MoveNext())
            {
            }
        }
        GameObject cam = new GameObject("Camera");
        cam.tag = "MainCamera";
        Initalizer.MainGameCamera = cam.AddComponent<Camera>();
        // The game camera's size (Scene/Game): a drag's pixels come back as columns with rounding.
        Initalizer.MainGameCamera.orthographicSize = 7;
        Initalizer.MovingGroup = new GameObject("MovingGroup");
        Initalizer.GridObj = new GameObject("GridObj");
        Initalizer.GridObj.AddComponent<MeshFilter>().mesh = new Mesh() { uv = new Vector2[4] };
        UnityEngine.Object.Instantiate(Resources.Load("Scene/Spawner"));
        ScreenManager.currentState = "Game";
        ScreenManager._TopScreenName = "GameView";
        Spawner.Clear(true);
        Grid.SetGridAttributes(6, 8);
        Generator<BlockDefinition> colors = GeneratorEngine.AddGenerator<BlockDefinition>("BD");
        colors.Clear();
        colors.Add(new BlockDefinition() { Type = BlockType.Red });
        Spawner.GameConditions = new Conditions(wc, lc);
        Spawner.PlayerTapped = true;
        BlockType[] types = { BlockType.Red, BlockType.Blue, BlockType.Green };
        for (int y = 0; y < rows.Length; y++)
        {
            for (int x = 0; x < rows[y].Length; x++)
            {
                int t = "RBG".IndexOf(rows[y][x]);
                if (t >= 0)
                {
                    Place(x, y, types[t]);
                }
            }
        }
    }

    static Block Place(int x, int y, BlockType type, Decoration special = null)
    {
        Block b = Spawner.CreateBlock(BlockState.AtRest, type, special);
        b.IsSpecial = special != null;
        b.transform.position = new Vector3(x, y, 0);
        Grid.AddBlock(b);
        return b;
    }

    /// <summary>
    /// Waits for the next piece, steers it by columns (from column 3) and slams it, then lets the
    /// board settle.
    /// </summary>
    static Block Drop(int columns, float settle = 3f)
    {
        EngineHost.Run(0.3f);
        Block piece = Spawner.Instance.Current;
        EngineHost.Drag(new Vector2(columns, 0));
        EngineHost.Run(0.3f);
        EngineHost.Swipe("down");
        EngineHost.Run(settle);
        return piece;
    }

    [Fact]
    public void PieceCannotBeSteeredThroughATallerColumn()
    {
        Play(null, null, "..B", "..G", "..B", "..G", "..B", "..G", "..B");
        // The piece comes in at row 8, waits half a second and is below row 7 a second later.
        EngineHost.Run(1.7f);
        Block piece = Spawner.Instance.Current;

        EngineHost.Drag(new Vector2(-3, 0));
        EngineHost.Run(0.3f);
        EngineHost.Swipe("down");
        EngineHost.Run(1f);

        Assert.Same(piece, Grid.GetBlock(3, 0));
        Assert.Empty(Errors);
    }

    [Theory]
    [InlineData(typeof(Decoration_SM_P1), ".RR.R.")]
    [InlineData(typeof(Decoration_SM_P2), ".RR.RR")]
    [InlineData(typeof(Decoration_SM_P3), "GBGRBG", ".RR.RR")]
    public void FourFiveAndSixInAGroupLeaveThePieceASpecial(Type special, params string[] rows)
    {
        Play(null, null, rows);

        Block piece = Drop(0);

        Assert.Same(piece, Grid.GetBlock(3, 0));
        Assert.True(piece.IsSpecial);
        Assert.IsType(special, piece.Decoration);
        for (int x = 0; x < 6; x++)
        {
            Block b = Grid.GetBlock(x, rows.Length - 1);
            Assert.True(b == null || b == piece || b.Type != BlockType.Red);
        }
        Assert.Empty(Errors);
    }

    [Fact]
    public void ASpecialNextToASpecialRunsTheirCombo()
    {
        Play(null, null, ".....B");
        Place(0, 0, BlockType.Blue, new Decoration_SM_P1(false));
        Place(1, 0, BlockType.Green, new Decoration_SM_P1(true));

        EngineHost.Run(4f);

        Assert.Null(Grid.GetBlock(0, 0));
        Assert.Null(Grid.GetBlock(1, 0));
        Assert.True(Spawner.Score >= ScoreLookup.GetScore(ScoreType.P1P1));
        Assert.Empty(Errors);
    }

    /// <summary>
    /// A rainbow special cleared in a group of rainbows zaps one colour from the board, so the
    /// rainbows out of its row and column stay.
    /// </summary>
    [Fact]
    public void ARainbowSpecialMatchedWithRainbowsZapsAColourAndLeavesTheRainbows()
    {
        Play(null, null);
        Block special = Spawner.CreateBlock(BlockState.AtRest, BlockType.Red, new Decoration_SM_P3());
        special.transform.position = new Vector3(0, 0, 0);
        Grid.AddBlock(special);
        foreach (int x in new[] { 1, 2, 5 })
        {
            Place(x, 0, BlockType.Rainbow);
        }
        Place(5, 1, BlockType.Rainbow);

        EngineHost.Run(4f);

        Assert.Equal(BlockType.Rainbow, Grid.GetBlock(5, 0)?.Type);
        Assert.Empty(Errors);
    }

    /// <summary>
    /// The special generator boost on a flicker level: flickering blocks it draws are passed over,
    /// and the three plain ones (no two side by side) become specials.
    /// </summary>
    [Fact]
    public void TheSpecialGeneratorPassesOverFlickeringBlocksAndMakesThreeSpecials()
    {
        DefinesTests.LoadPrefs();
        Play(null, null);
        BlockType[] row = { BlockType.Red, BlockType.Blue, BlockType.Green, BlockType.Yellow, BlockType.Cyan, BlockType.Orange };
        List<Block> lights = new List<Block>();
        // Two rows with no colour side by side; all but row 0's even columns flicker.
        for (int x = 0; x < 6; x++)
        {
            Block b = Place(x, 0, row[x]);
            if (x % 2 == 1)
            {
                lights.Add(b);
            }
            lights.Add(Place(x, 1, row[(x + 3) % 6]));
        }
        Spawner.GameConditions = new Conditions(new Condition.LightSwitch(lights, 5), null);
        Gizmo.SetSelectedGizmos(new[] { 8 });

        EngineHost.Run(2.5f);

        int specials = 0;
        for (int x = 0; x < 6; x++)
        {
            specials += Grid.GetBlock(x, 0).IsSpecial ? 1 : 0;
        }
        Assert.Equal(3, specials);
        Assert.Empty(Errors);
    }

    [Fact]
    public void AP2NextToAP1RunsTheCombosLinesOnTheP1()
    {
        Play(null, null, "B....G", ".....B", ".....G", ".....R");
        // The P2 lands last, so the scan pairs it with the P1 beside it.
        Place(0, 2, BlockType.Green, new Decoration_SM_P1(false));
        Place(0, 1, BlockType.Red, new Decoration_SM_P2());

        EngineHost.Run(4f);

        // Rows 1 to 3 around the P1 clear; the green of row 0 stays.
        Assert.Equal(BlockType.Green, Grid.GetBlock(5, 0).Type);
        Assert.Equal(BlockType.Blue, Grid.GetBlock(0, 0).Type);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TwoBlocksBesideALandingCellGlowForAPieceOfTheirColour()
    {
        Play(null, null, "BGB...", "RR....");

        EngineHost.Run(0.5f);

        Assert.True(Grid.GetBlock(0, 1).IsGlowing);
        Assert.True(Grid.GetBlock(1, 1).IsGlowing);
        Assert.Empty(Errors);
    }

    [Fact]
    public void AMatchReachingTheTopRowClearsAfterThatRowWasSearched()
    {
        Play(null, null, "BG", "GB", "BG", "GB", "BG", "GB", "BG", "RG");
        // The first piece lands on the top row of column 0 as its hold ends; the next comes at once.
        Drop(-3, 0.1f);
        Assert.Equal(BlockType.Red, Grid.GetBlock(0, 8).Type);

        EngineHost.Drag(new Vector2(-2, 0));
        EngineHost.Run(3f);

        Assert.Null(Grid.GetBlock(0, 8));
        Assert.Null(Grid.GetBlock(0, 7));
        Assert.Null(Grid.GetBlock(1, 8));
        Assert.Empty(Errors);
    }

    [Fact]
    public void EventsDueAtOneTimeKeepTheOrderTheyWereAddedIn()
    {
        GridEvent e = new GridEvent();
        TimedEvent first = new TimedEvent(0.5f);
        e.AddEvent(first);
        e.AddEvent(new TimedEvent(0.5f));

        Assert.Same(first, e.EventList.First.Value);
    }

    [Fact]
    public void ABirthdayBlasterEndsHalfASecondAfterItsLastRankUp()
    {
        Play(null, null, "RBG");

        BirthdayBlaster blaster = new BirthdayBlaster(new List<Vector2> { new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, 0) });

        Assert.Equal(0.4f + 0.4333f + 0.5f, blaster.EventList.Last.Value.StartTime, 3);
    }

    [Fact]
    public async Task ATeleportWithFewerFreeCellsThanBlocksMovesOnlyAsManyAsFit()
    {
        Play(null, null, "RBGRBG", "GRBGRB", "BGRBGR", "RBGRBG", "GRBGRB", "BGRBGR", "RBGRBG", "GRBGR.");
        List<Block> movers = new List<Block> { Grid.GetBlock(0, 0), Grid.GetBlock(1, 0) };
        for (int x = 0; x < 6; x++)
        {
            for (int y = 0; y < 8; y++)
            {
                Block b = Grid.GetBlock(x, y);
                if (b && !movers.Contains(b))
                {
                    b._Lives = 2;
                }
            }
        }

        Teleport teleport = new Teleport(movers);

        // One cell, (5, 7), is free: one block moves, with its particle and its move.
        Task<LinkedList<TimedEvent>> events = Task.Run(() => teleport.EventList);
        Assert.Same(events, await Task.WhenAny(events, Task.Delay(5000)));
        Assert.Equal(2, (await events).Count);
    }

    [Fact]
    public void BlocksAboveAClearFallIntoPlace()
    {
        Play(null, null, "RR....", "B.....");
        Block above = Grid.GetBlock(0, 1);

        Drop(-1);

        Assert.Same(above, Grid.GetBlock(0, 0));
        Assert.Null(Grid.GetBlock(0, 1));
        Assert.Empty(Errors);
    }

    [Fact]
    public void AMovesLevelCountsOneMovePerPiece()
    {
        Condition.SpawnCount moves = new Condition.SpawnCount(20);
        Play(null, moves, ".....B");

        EngineHost.Run(0.3f);
        Assert.Equal(19, moves.Count);
        Drop(0);
        Assert.Equal(18, moves.Count);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheTimerRunsDownWhileAPieceIsInPlay()
    {
        Condition.Timed time = new Condition.Timed(60);
        Play(null, time, ".....B");

        EngineHost.Run(2f);

        Assert.InRange(time.TimeRemaining, 58f, 58.4f);
        Assert.Empty(Errors);
    }
}
