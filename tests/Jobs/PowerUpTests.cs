using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The power-ups on the game view and the boosts picked on the boost screen, in levels started as a
/// player starts them. Stock and unlocks come from saved progress: the counts, and the high scores
/// of the levels that unlock them (put back after each test).
/// </summary>
public class PowerUpTests : IClassFixture<StartedGame>
{
    const string Buttons = "GameView/Quest/Bottom Left Anchor/";

    static readonly int[] UnlockLevels = { -1, 5, 6, 7, 8, 12, 16, 18, 20, 36, 50 };

    readonly Dictionary<string, object> Scores = new Dictionary<string, object>(CloudAndPrefs.Get<Dictionary<string, object>>(PrefName.ScoreData));

    readonly int Energy = Defines.Energy;

    /// <summary>
    /// Three of each power-up and boost, the unlocking levels scored and lives to play; then the
    /// level's boost screen, the boosts picked, Play, the banner and the first tap.
    /// </summary>
    void Start(string level, params int[] boosts)
    {
        Dictionary<string, object> scores = new Dictionary<string, object>(Scores);
        foreach (int l in UnlockLevels)
        {
            scores[l.ToString()] = 1000;
        }
        CloudAndPrefs.Set(PrefName.ScoreData, scores);
        Defines.Color_Swap = Defines.Static_Discharge = Defines.Moves5 = 3;
        Defines.GizmoInky = Defines.GizmoVacuum = Defines.GizmoScoreMult = Defines.BlobZapper = Defines.TimeFreeze = 3;
        Defines.Phase3Boost = Defines.BombGenerator = Defines.SpecialGenerator = Defines.ShockAWatt = 3;
        Defines.GizmoRainbowGenerator = Defines.GizmoMarshmallowNegator = 3;
        Defines.Energy = 5;

        Assert.Equal(string.Empty, LevelParser.LoadLevelInfo(level, false));
        ScreenManager.AddScreen("Gizmos", new Hashtable { { "Level", level }, { "Boosts", new int[0] } });
        EngineHost.Run(1f);
        // A first visit to free play shows a tutorial over its boosts.
        while (ScreenManager.TopScreenName == "Tutorial")
        {
            Assert.True(EngineHost.Click(ScreenManager.TopScreen));
            EngineHost.Run(2f);
        }
        // Boosts picked before come selected again: only the ones to change are tapped.
        foreach (GizsmoSelectButton b in ScreenManager.TopScreen.GetComponentsInChildren<GizsmoSelectButton>())
        {
            if (b.IsSelected != System.Array.IndexOf(boosts, b.GizmoId) >= 0)
            {
                Assert.True(EngineHost.Click(b.gameObject));
            }
        }
        StartedGame.Click("Play", 3f);
        for (int i = 0; i < 5 && ScreenManager.TopScreenName != "GameView"; i++)
        {
            Assert.True(EngineHost.Click(ScreenManager.TopScreenName == "Tutorial" ? ScreenManager.TopScreen : StartedGame.Part("Banner")));
            EngineHost.Run(2f);
        }
        StartedGame.Click("Tap", 1f);
    }

    /// <summary>Taps on a power-up are ignored while the board is busy.</summary>
    static void WaitForCalm()
    {
        for (int i = 0; i < 300 && (Gridv2.Grid.RunningEvent || Gridv2.Grid.IsDirty); i++)
        {
            EngineHost.Step();
        }
    }

    void BackToMenu()
    {
        StartedGame.BackToMenu();
        CloudAndPrefs.Set(PrefName.ScoreData, Scores);
        Defines.Energy = Energy;
    }

    [Fact]
    public void ColourSwapReplacesTheQueuedPiecesColourAndSpendsOne()
    {
        try
        {
            Start("51");
            StartedGame.Click(Buttons + "AnimPowerUp2/Power-Up 2");
            Assert.Equal("ColorScreen", ScreenManager.TopScreenName);
            BlockType queued = Spawner.Instance.NextCurrent.Type;
            BlockType pick = queued == BlockType.Red ? BlockType.Green : BlockType.Red;
            StartedGame.Click("Colors/" + pick);
            StartedGame.Click("Accept");

            Assert.Equal("GameView", ScreenManager.TopScreenName);
            Assert.Equal(pick, Spawner.Instance.NextCurrent.Type);
            Assert.Equal(2, Defines.Color_Swap);
            Assert.Equal("2", StartedGame.Part(Buttons + "AnimPowerUp2/Power-Up 2/Count/Label").GetComponent<UILabel>().text);
        }
        finally
        {
            BackToMenu();
        }
    }

    [Fact]
    public void BombStrikeClearsTheThreeByThreeAroundItsTargetAndSpendsOne()
    {
        try
        {
            Start("51");
            StartedGame.Click(Buttons + "AnimPowerUp1/Power-Up 1");
            Assert.Equal("Bombscreen", ScreenManager.TopScreenName);
            // The marker nearest the board's centre is picked; the bomb goes off at its cell.
            Vector2 target = Bombscreen.Instance.Targeting.transform.position;
            Dictionary<Vector2, Block> hit = new Dictionary<Vector2, Block>();
            for (int x = (int)target.x - 1; x <= target.x + 1; x++)
            {
                for (int y = (int)target.y - 1; y <= target.y + 1; y++)
                {
                    Block b = Gridv2.Grid.GetBlock(x, y, Gridv2.Grid.BlockReturn.GameBlock);
                    if (b)
                    {
                        hit[new Vector2(x, y)] = b;
                    }
                }
            }
            Assert.NotEmpty(hit);
            StartedGame.Click("Accept", 3.5f);

            foreach (KeyValuePair<Vector2, Block> cell in hit)
            {
                Assert.NotSame(cell.Value, Gridv2.Grid.GetBlock((int)cell.Key.x, (int)cell.Key.y, Gridv2.Grid.BlockReturn.GameBlock));
            }
            Assert.Equal(2, Defines.Static_Discharge);
        }
        finally
        {
            BackToMenu();
        }
    }

    /// <summary>The back key closes the bomb strike's screen; none is spent and the game plays on.</summary>
    [Fact]
    public void TheBackKeyClosesTheBombStrikeWithoutSpendingOne()
    {
        try
        {
            Start("51");
            StartedGame.Click(Buttons + "AnimPowerUp1/Power-Up 1");
            Assert.Equal("Bombscreen", ScreenManager.TopScreenName);
            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.Run(1f);

            Assert.Equal("GameView", ScreenManager.TopScreenName);
            Assert.Equal(3, Defines.Static_Discharge);
            Assert.False(Gridv2.Grid.IsPaused);
        }
        finally
        {
            BackToMenu();
        }
    }

    /// <summary>
    /// With none left, a power-up offers its store item; unpaid, the purchase fails and the count
    /// stays 0.
    /// </summary>
    [Fact]
    public void APowerUpWithNoneLeftOffersItsPurchaseAndStaysAtZeroUnpaid()
    {
        try
        {
            Start("51");
            Defines.Color_Swap = 0;
            StartedGame.Click(Buttons + "AnimPowerUp2/Power-Up 2");
            Assert.Equal("PurchaseOverlay", ScreenManager.TopScreenName);
            Assert.True(StartedGame.Part("Items/ColorSwap").activeSelf);
            StartedGame.Click("Loaded/Buy", 3f);

            Assert.Equal("CheckConnection", ScreenManager.TopScreenName);
            Assert.Equal(0, Defines.Color_Swap);
        }
        finally
        {
            BackToMenu();
        }
    }

    /// <summary>
    /// The spreader, open after three free plays (a saved count, put back after the test): its
    /// confirm spends one and starts the sweep over the top rows.
    /// </summary>
    [Fact]
    public void SpreaderConfirmSpendsOneAndSweepsTheTopRows()
    {
        int played = MB_Analytics.LookAndGetPersistant("FreePlayPlay");
        try
        {
            while (MB_Analytics.LookAndGetPersistant("FreePlayPlay") < 3)
            {
                MB_Analytics.IncrementPersistantEvent("FreePlayPlay");
            }
            Start("-1");
            WaitForCalm();
            StartedGame.Click("GameView/FreePlay/Bottom Left Anchor/Power-Up 2");
            Assert.Equal("SpreaderCheck", ScreenManager.TopScreenName);
            StartedGame.Click("Accept");

            Assert.Equal("GameView", ScreenManager.TopScreenName);
            Assert.True(Gridv2.Grid.RunningEvent);
            Assert.Equal(2, Defines.GizmoVacuum);
        }
        finally
        {
            BackToMenu();
            MB_Analytics.ClearMetrixData();
            for (int i = 0; i < played; i++)
            {
                MB_Analytics.IncrementPersistantEvent("FreePlayPlay");
            }
        }
    }

    /// <summary>
    /// The freezer's confirm, as its button opens it, over a level whose rocks bring a s'more:
    /// accept spends one and freezes the s'more.
    /// </summary>
    [Fact]
    public void FreezerConfirmSpendsOneAndFreezesTheSmore()
    {
        try
        {
            Start("9");
            for (int i = 0; i < 300 && !ColorSucker.TBlock; i++)
            {
                EngineHost.Step();
            }
            ScreenManager.AddScreen("FMHoDcheck");
            EngineHost.Run(0.5f);
            StartedGame.Click("Accept");

            Assert.Equal(ColorSucker.SuckerState.Frozen, ColorSucker.State);
            Assert.Equal(2, Defines.GizmoInky);
        }
        finally
        {
            BackToMenu();
        }
    }

    /// <summary>
    /// +5 moves is locked until the level is near its end (fewer than 10 moves or 20 seconds):
    /// then it gives five moves or ten seconds for one.
    /// </summary>
    [Theory]
    [InlineData("51")]
    [InlineData("9")]
    public void MoreMovesNearTheEndAddsFiveMovesOrTenSecondsForOne(string level)
    {
        try
        {
            Start(level);
            Condition.SpawnCount moves = Spawner.GameConditions.LC as Condition.SpawnCount;
            Condition.Timed time = Spawner.GameConditions.LC as Condition.Timed;
            string button = Buttons + "AnimPowerUp3/Power-Up 3";
            StartedGame.Click(button, 0.1f);
            Assert.Equal(3, Defines.Moves5);
            WaitForCalm();

            if (moves != null)
            {
                moves.Count = 9;
                StartedGame.Click(button, 0f);
                Assert.Equal(14, moves.Count);
            }
            else
            {
                time.TimeRemaining = 15;
                StartedGame.Click(button, 0f);
                Assert.Equal(25, time.TimeRemaining);
            }
            Assert.Equal(2, Defines.Moves5);
        }
        finally
        {
            BackToMenu();
        }
    }

    /// <summary>
    /// Boosts picked on a level's boost screen: each one's count drops by one as the level starts,
    /// and its effect shows on the board or in the session.
    /// </summary>
    [Theory]
    [InlineData("51", 0, 3)]
    [InlineData("6", 6)]
    [InlineData("14", 7, 9)]
    [InlineData("25", 5)]
    [InlineData("22", 4, 8)]
    [InlineData("-1", 10, 11)]
    public void APickedBoostActsInTheLevelAndIsSpent(string level, params int[] boosts)
    {
        try
        {
            Start(level, boosts);
            // Pieces keep landing, so an effect on the board is looked for frame by frame. The
            // special generator waits for a calm board: after the blob zapper's 3.7 s and the
            // cascades its falls bring on level 22, about 7 s.
            List<int> seen = new List<int>();
            for (int f = 0; f < 300 && seen.Count < boosts.Length; f++)
            {
                EngineHost.Step();
                seen.AddRange(System.Array.FindAll(boosts, id => !seen.Contains(id) && Shows(id)));
            }

            Assert.Equal(boosts.Length, seen.Count);
            foreach (int id in boosts)
            {
                Assert.Equal(2, Gizmo.GetCount(id));
            }
        }
        finally
        {
            BackToMenu();
        }
    }

    /// <summary>
    /// The fork zapper boost waits for a column to reach three rows below the top (a stack of
    /// rocks here), then sweeps the top rows.
    /// </summary>
    [Fact]
    public void ForkZapperBoostSweepsTheTopRowsOnceAColumnNearsTheTop()
    {
        try
        {
            Start("6", 2);
            WaitForCalm();
            int top = Gridv2.Grid.GRID_HEIGHT - 3;
            for (int y = 0; y <= top; y++)
            {
                if (!Gridv2.Grid.GetBlock(0, y, Gridv2.Grid.BlockReturn.All))
                {
                    Block rock = Spawner.CreateBlock(BlockState.AtRest, BlockType.Black);
                    rock.transform.position = new Vector3(0, y, 0);
                    Gridv2.Grid.AddBlock(rock);
                }
            }
            // The sweep comes once the board has settled, and reaches the cells after 2 s.
            for (int i = 0; i < 300 && Gridv2.Grid.GetBlock(0, top); i++)
            {
                EngineHost.Step();
            }

            Assert.Null(Gridv2.Grid.GetBlock(0, top));
            Assert.Equal(2, Defines.GizmoVacuum);
        }
        finally
        {
            BackToMenu();
        }
    }

    /// <summary>
    /// Reopened, a boost screen picks again the boosts picked or unlocked before: at most two, and
    /// none that has run out.
    /// </summary>
    [Fact]
    public void TheBoostScreenPicksAgainAtMostTwoRememberedBoostsThatAreLeft()
    {
        try
        {
            Start("51", 0, 3);
            // As the unlock screen adds a boost it unlocks.
            Gizmo_Selector.AddFirstActivated(5);
            Assert.Equal(new[] { 0, 3 }, Picked("51"));
            Picked("22");
            Defines.GizmoScoreMult = 0;
            Assert.Equal(new[] { 0, 5 }, Picked("51"));
        }
        finally
        {
            Gizmo_Selector.FirstActivated.Clear();
            Defines.GizmoScoreMult = 3;
            BackToMenu();
        }
    }

    /// <summary>Opens the level's boost screen, closing the one open, and gives the picked boosts.</summary>
    static int[] Picked(string level)
    {
        StartedGame.BackToMenu();
        ScreenManager.AddScreen("Gizmos", new Hashtable { { "Level", level }, { "Boosts", new int[0] } });
        EngineHost.Run(1f);
        List<int> picked = new List<int>();
        foreach (GizsmoSelectButton b in ScreenManager.TopScreen.GetComponentsInChildren<GizsmoSelectButton>())
        {
            if (b.IsSelected)
            {
                picked.Add(b.GizmoId);
            }
        }
        return picked.ToArray();
    }

    /// <summary>The score boost's time runs out in free play; the next free play runs without errors.</summary>
    [Fact]
    public void FreePlayAfterTheScoreBoostRanOutRunsWithoutErrors()
    {
        List<string> errors = new List<string>();
        try
        {
            Start("-1", 3);
            for (int i = 0; i < 300 && !BecauseChanges.Icons.ContainsKey("ScoreMult"); i++)
            {
                EngineHost.Step();
            }
            ((ScoreMultiplier)Gizmo.GetCurrent(3)).LifeTime = 0.1f;
            EngineHost.Run(1f);
            StartedGame.BackToMenu();
            Debug.Logged = (type, text) => { if (type == LogType.Exception) errors.Add(text); };
            Start("-1");
            Assert.Empty(errors);
        }
        finally
        {
            Debug.Logged = null;
            BackToMenu();
        }
    }

    static bool Shows(int boost)
    {
        List<Block> board = new List<Block>();
        for (int x = 0; x < Gridv2.Grid.GRID_WIDTH; x++)
        {
            for (int y = 0; y < Gridv2.Grid.GRID_HEIGHT; y++)
            {
                Block b = Gridv2.Grid.GetBlock(x, y, Gridv2.Grid.BlockReturn.GameBlock);
                if (b)
                {
                    board.Add(b);
                }
            }
        }
        switch (boost)
        {
            case 0: return Spawner.FreezeInky;
            case 3: return Gridv2.Grid.CurrentVars.ScoreMult == 2f;
            case 4: return !board.Exists(b => b.IsRock);
            case 5: return ((Condition.Timed)Spawner.GameConditions.LC).IsFroxen;
            case 6: return Spawner.Score > 0;
            case 7: return board.Exists(b => b.IsBomb);
            case 8: return board.Exists(b => b.IsSpecial);
            case 9: return board.Exists(b => b.Multiplier > 1);
            case 10: return Spawner.RainbowChanceMult == 2f;
            case 11: return Spawner.MarshmallowChanceMult == 0.5f;
        }
        return true;
    }
}
