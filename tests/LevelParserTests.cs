/*
 * Loads real level files from Resources through LevelParser and compares the grid, conditions and
 * board with what the JSON says. GameScene hooks the log so exceptions land in Errors, fills the
 * particle and animation catalogs only while they are empty, and builds the camera, moving group,
 * grid object and Spawner prefab in the Game state. Dispose then clears the spawner, the log hook
 * and the state. Other tests cover a score win at the first star, an achievement bonus, free play,
 * and the error for a missing level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Gridv2;
using MiniJSON;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class LevelParserTests : EngineTest, IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this list starts empty every time and
    /// Assert.Empty(Errors) sees only that test's exceptions.
    /// </summary>
    List<string> Errors = new List<string>();

    public void Dispose()
    {
        Spawner.Clear(true);
        Debug.Logged = null;
        ScreenManager.currentState = string.Empty;
    }

    /// <summary>
    /// The grid's scene objects and the play session in the Game state, before the player's tap.
    /// </summary>
    void GameScene()
    {
        Debug.Logged = (type, text) =>
        {
            if (type == LogType.Exception)
            {
                Errors.Add(text);
            }
        };
        // The catalogs are static, so a filled one from an earlier test is kept rather than loaded
        // again.
        if (ParticleCatalog.ParticleLookup.Count == 0)
        {
            Run(ParticleCatalog.Init());
        }
        if (Animv2Def.Lookup.Count == 0)
        {
            Run(Animv2Def.Init());
        }
        Initalizer.MainGameCamera = new GameObject("Camera").AddComponent<Camera>();
        Initalizer.MovingGroup = new GameObject("MovingGroup");
        Initalizer.GridObj = new GameObject("GridObj");
        Initalizer.GridObj.AddComponent<MeshFilter>().mesh = new Mesh() { uv = new Vector2[4] };
        UnityEngine.Object.Instantiate(Resources.Load("Scene/Spawner"));
        ScreenManager.currentState = "Game";
        Spawner.Clear(true);
    }

    /// <summary>
    /// Calls MoveNext until the coroutine ends and ignores what it yields. Any waits inside it
    /// therefore pass no frames.
    /// </summary>
    static void Run(IEnumerator init)
    {
        while (init.MoveNext())
        {
        }
    }

    static IDictionary File(string level)
    {
        // A level is the text asset at Resources/Levels/<name>, parsed as one JSON object.
        return (IDictionary)Json.Deserialize(((TextAsset)Resources.Load("Levels/" + level)).text);
    }

    static List<object> Items(IDictionary file, string key)
    {
        // A missing key gives an empty list, so the loops below simply run zero times.
        return file.Contains(key) ? (List<object>)file[key] : new List<object>();
    }

    [Theory]
    [InlineData("19")]
    [InlineData("20")]
    [InlineData("61")]
    public void ALevelLoadsIntoTheGridConditionsAndBoardItNames(string level)
    {
        GameScene();
        IDictionary file = File(level);
        IDictionary data = (IDictionary)file["ConditionData"];

        // An empty string is Load's success result. Five seconds of running let the blocks settle
        // before the grid is read.
        Assert.Equal(string.Empty, LevelParser.Load(level));
        EngineHost.Run(5f);

        Assert.Equal(int.Parse(level), Spawner.LoadedLevel);
        Assert.Equal((int)file["W"], Grid.GRID_WIDTH);
        // The grid is one row taller than the file's H; for example, an H of 8 gives a GRID_HEIGHT
        // of 9.
        Assert.Equal((int)file["H"] + 1, Grid.GRID_HEIGHT);
        // The file names each condition by the class name of the object the loader builds.
        Assert.Equal(file["WC"], Spawner.GameConditions.WC.GetType().Name);
        Assert.Equal(file["LC"], Spawner.GameConditions.LC.GetType().Name);
        ICondition lc = Spawner.GameConditions.LC;
        // A Timed loss condition is checked against LC_TimeLeft. Anything else is cast to
        // SpawnCount and checked against LC_LeftOver, so each level listed above must use one of
        // these two.
        if (lc is Condition.Timed)
        {
            Assert.Equal((int)data["LC_TimeLeft"], ((Condition.Timed)lc).TimeRemaining);
        }
        else
        {
            Assert.Equal((int)data["LC_LeftOver"], ((Condition.SpawnCount)lc).Count);
        }
        foreach (IDictionary entry in Items(file, "Blocks"))
        {
            BlockSerialized bs = new BlockSerialized();
            bs.Deserialize(entry);
            Block b = Grid.GetBlock(bs.X, bs.Y);
            Assert.Equal((BlockType)bs.Type, b.Type);
            Assert.Equal(bs.Mult, (int)b.Multiplier);
            Assert.Equal(bs.Lives, b.Lives);
            // Id 1 is the vertical line special.
            if (bs.DecorationId == 1)
            {
                Assert.True(((Decoration_SM_P1)b.Decoration).vert);
            }
        }
        // Blockers and holes are stored as [x, y] lists.
        foreach (List<object> blocker in Items(file, "Blockers"))
        {
            Assert.True(Grid.GetBlockBase((int)blocker[0], (int)blocker[1]).IsBlocker);
        }
        foreach (List<object> hole in Items(file, "Holes"))
        {
            Assert.NotNull(Grid.BlackHoles[(int)hole[0], (int)hole[1]]);
        }
        foreach (IDictionary light in Items(data, "WC-Pos"))
        {
            Assert.True(Grid.GetBlock((int)light["x"], (int)light["y"]).IsFlicker);
        }
        // The bonus count matches the number of WC_GBData entries, and is 0 when the key is
        // absent.
        Assert.Equal(Items(data, "WC_GBData").Count, GridBonus.Max);
        Assert.Empty(Errors);
    }

    [Fact]
    public void AScoreLevelIsWonAtItsFirstStar()
    {
        GameScene();

        LevelParser.Load("19");
        // One point below the first entry of Loaded_ScoreInfo the win check fails, and at that
        // entry it passes.
        Spawner.Score = LevelParser.Loaded_ScoreInfo("19")[0] - 1;
        bool before = Spawner.GameConditions.WC.RunCondition();
        Spawner.Score++;

        Assert.False(before);
        Assert.True(Spawner.GameConditions.WC.RunCondition());
    }

    [Fact]
    public void AnAchievementsReachedPassiveBonusHoldsInTheLoadedLevel()
    {
        GameScene();
        if (Achievements.Get(0) == null)
        {
            Achievements.Init();
        }
        // The progress is set before the load, since the expected multiplier of 300 is read from
        // the loaded level. It is reset in finally so a throwing Load still leaves later tests at
        // 0.
        Achievements.Get(0).currentProgress = 5001;
        try
        {
            LevelParser.Load("19");
        }
        finally
        {
            Achievements.Get(0).currentProgress = 0;
        }

        Assert.Equal(300, Grid.CurrentVars.AchieveMult[0]);
    }

    [Fact]
    public void FreePlayPlaysTheDailyChallengeOnAFilledBottomRow()
    {
        GameScene();
        // Set before the load: free play ("-1") takes this exact object as its win condition and
        // has no loss condition.
        Spawner.currentCond = new Condition.Score(5000);

        Assert.Equal(string.Empty, LevelParser.Load("-1"));

        Assert.True(Spawner.IsFreeMode);
        Assert.Same(Spawner.currentCond, Spawner.GameConditions.WC);
        Assert.Null(Spawner.GameConditions.LC);
        // The blocks fall in from 6 rows above the grid, the bottom row first.
        float bottom = Grid.GRID_HEIGHT + 6;
        for (int x = 0; x < Grid.GRID_WIDTH; x++)
        {
            Assert.Contains(Grid.DirtyBlocks, b => b.Pos_X == x && b.transform.position.y == bottom);
        }
        // Then at most 4, 2, 4 and 3 more (Grid.LoadFromData's random rows).
        Assert.InRange(Grid.DirtyBlocks.Count, Grid.GRID_WIDTH + 1, Grid.GRID_WIDTH + 13);
        Assert.Empty(Errors);
    }

    [Fact]
    public void AMissingLevelIsRefusedWithItsErrorAndStartsNothing()
    {
        // FileToLoad is given a known value so the test can show that a refused level leaves it,
        // and the grid width, unchanged. All three entry points must return the same error text.
        LevelParser.FileToLoad = "2";
        int width = Grid.GRID_WIDTH;

        string error = LevelParser.LoadLevelInfo("97");

        Assert.NotEqual(string.Empty, error);
        Assert.Equal(error, LevelParser.StartLevelTransition("97"));
        Assert.Equal(error, LevelParser.Load("97"));
        Assert.Equal("2", LevelParser.FileToLoad);
        Assert.Equal(width, Grid.GRID_WIDTH);
        Assert.Null(LevelParser.Loaded_ScoreInfo("97"));
    }
}
