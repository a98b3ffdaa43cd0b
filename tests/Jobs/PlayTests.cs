using System.Collections;
using System.Collections.Generic;
using Gridv2;
using MiniJSON;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a level started from the map: its boost screen, the board its file names, steering and
/// slamming the piece, and a match of three. The level's guided pieces are taken as seen.
/// </summary>
public class PlayTests : IClassFixture<StartedGame>
{
    readonly int Energy = Defines.Energy;

    readonly int Level = LevelSelect.CurrentLevel;

    readonly List<string> Known = new List<string>(Defines.KnownTutorials);

    /// <summary>
    /// The map paged to the current level and its button tapped: its boost screen. The level's
    /// guided pieces and the boost and power-up tutorials are taken as seen.
    /// </summary>
    void OpenBoostScreen()
    {
        string key;
        if (VisualStuff.TutorialRedirects.TryGetValue(Level.ToString(), out key))
        {
            Defines.KnownTutorials.Add(key);
        }
        Defines.KnownTutorials.AddRange(new[] { "Gizmo", "Powerup" });
        for (int i = 0; i < 9 && LevelSelect.CurrentPageChapter != LevelSelect.levelToChapter[Level]; i++)
        {
            EngineHost.Swipe("left");
            EngineHost.Run(1f);
        }
        Assert.True(EngineHost.Click(LevelSelect.levelToButton[Level.ToString()].gameObject));
        EngineHost.Run(1f);
        Assert.Equal("Gizmos", ScreenManager.TopScreenName);
    }

    /// <summary>The boost screen's Play with a life to spend; the level loads under its banner.</summary>
    void Start()
    {
        OpenBoostScreen();
        Defines.Energy = 5;
        StartedGame.Click("Play", 3f);
        for (int i = 0; i < 300 && Grid.DirtyBlocks.Count > 0; i++)
        {
            EngineHost.Step();
        }
    }

    /// <summary>The banner tapped away and the first piece in; it is returned once the board is still.</summary>
    static Block Tap()
    {
        StartedGame.Click("Banner", 1f);
        return Next();
    }

    /// <summary>The piece in play once the board is still.</summary>
    static Block Next()
    {
        for (int i = 0; i < 300 && (!Spawner.Instance.Current || Grid.RunningEvent || Grid.IsDirty || Grid.DirtyBlocks.Count > 0); i++)
        {
            EngineHost.Step();
        }
        Assert.Equal("GameView", ScreenManager.TopScreenName);
        return Spawner.Instance.Current;
    }

    /// <summary>The row a block dropped into column x comes to rest in.</summary>
    static int Height(int x)
    {
        int h = 0;
        for (int y = 0; y < Grid.GRID_HEIGHT - 1; y++)
        {
            if (Grid.GetBlockBase(x, y) != null && Grid.GetBlockBase(x, y) != Spawner.Instance.Current)
            {
                h = y + 1;
            }
        }
        return h;
    }

    /// <summary>
    /// The column nearest the piece's (or, with away, other than its) where the piece and n - 1
    /// more above it have none of its colour beside them.
    /// </summary>
    static int Column(Block piece, int n, bool away)
    {
        int to = -1;
        for (int x = 0; x < Grid.GRID_WIDTH; x++)
        {
            if ((x != piece.Pos_X || !away) && Apart(piece.Type, x, Height(x), n) && (to < 0 || Mathf.Abs(x - piece.Pos_X) < Mathf.Abs(to - piece.Pos_X)))
            {
                to = x;
            }
        }
        Assert.True(to >= 0, "no column for the piece");
        return to;
    }

    /// <summary>No block of a colour of type beside the n cells of column x from row y up.</summary>
    static bool Apart(BlockType type, int x, int y, int n)
    {
        List<Block> beside = new List<Block> { Grid.GetBlock(x, y - 1) };
        for (int i = 0; i < n; i++)
        {
            beside.Add(Grid.GetBlock(x - 1, y + i));
            beside.Add(Grid.GetBlock(x + 1, y + i));
        }
        return !beside.Exists(b => b && (b.Type & type) != 0);
    }

    /// <summary>Out of the game, back on the main menu, with the lives and guided pieces as before.</summary>
    void BackToMenu()
    {
        Defines.Energy = Energy;
        Defines.KnownTutorials.Clear();
        Defines.KnownTutorials.AddRange(Known);
        StartedGame.BackToMenu();
    }

    [Fact]
    public void ALevelStartsFromTheMapThroughItsBoostScreenOnTheBoardOfItsFile()
    {
        try
        {
            IDictionary file = (IDictionary)Json.Deserialize(((TextAsset)Resources.Load("Levels/" + Level)).text);
            Start();

            Assert.Equal("ObjectiveShow", ScreenManager.TopScreenName);
            Assert.Equal(Spawner.GameConditions.WC.GetVisualStatus(ConditionStatus.Objective), StartedGame.Part("Banner/Text").GetComponent<UILabel>().text);
            Assert.Equal(Level, Spawner.LoadedLevel);
            Assert.Equal((int)file["W"], Grid.GRID_WIDTH);
            Assert.Equal((int)file["H"] + 1, Grid.GRID_HEIGHT);
            Assert.Equal(file["WC"], Spawner.GameConditions.WC.GetType().Name);
            Assert.Equal(file["LC"], Spawner.GameConditions.LC.GetType().Name);
            List<object> blocks = file.Contains("Blocks") ? (List<object>)file["Blocks"] : new List<object>();
            foreach (IDictionary entry in blocks)
            {
                BlockSerialized bs = new BlockSerialized();
                bs.Deserialize(entry);
                Assert.Equal((BlockType)bs.Type, Grid.GetBlock(bs.X, bs.Y).Type);
            }
        }
        finally
        {
            BackToMenu();
        }
    }

    /// <summary>A Matches level's banner reads its text with the colour targets.</summary>
    [Fact]
    public void AMatchesLevelsBannerShowsItsColourTargets()
    {
        try
        {
            Defines.KnownTutorials.Add("Powerup");
            Defines.Energy = 5;
            Assert.Equal(string.Empty, LevelParser.LoadLevelInfo("7", false));
            ScreenManager.AddScreen("Gizmos", new Hashtable { { "Level", "7" }, { "Boosts", new int[0] } });
            EngineHost.Run(1f);
            StartedGame.Click("Play", 3f);

            Assert.Equal("Match these colours (Y) 9 (G) 9{", StartedGame.Part("Banner/Text").GetComponent<UILabel>().text);
        }
        finally
        {
            BackToMenu();
        }
    }

    [Fact]
    public void ASteeredAndSlammedPieceLandsInItsColumn()
    {
        try
        {
            Start();
            Block piece = Tap();
            int from = piece.Pos_X, to = Column(piece, 1, true), row = Height(to);

            EngineHost.Drag(new Vector2(to - from, 0));
            EngineHost.Run(0.3f);
            EngineHost.Swipe("down");
            EngineHost.Run(1f);

            Assert.Same(piece, Grid.GetBlock(to, row));
            Assert.Equal(BlockState.AtRest, piece.State);
            Assert.NotSame(piece, Spawner.Instance.Current);
        }
        finally
        {
            BackToMenu();
        }
    }

    [Fact]
    public void ThreeOfAColourClearAndScore()
    {
        try
        {
            Start();
            Block piece = Tap();
            // Marshmallows and rainbows are slammed past.
            for (int i = 0; i < 9 && !Grid.IsBasicColor(piece.Type); i++)
            {
                EngineHost.Swipe("down");
                EngineHost.Run(0.5f);
                piece = Next();
            }
            int x = Column(piece, 3, false), row = Height(x), score = Spawner.Score;
            // Two of the piece's colour on top of a column: the piece steered there and slammed
            // makes three.
            for (int y = row; y < row + 2; y++)
            {
                Block b = Spawner.CreateBlock(BlockState.AtRest, piece.Type);
                b.transform.position = new Vector3(x, y, 0);
                Grid.AddBlock(b);
            }
            EngineHost.Drag(new Vector2(x - piece.Pos_X, 0));
            EngineHost.Run(0.3f);
            EngineHost.Swipe("down");
            EngineHost.Run(3f);

            // The next piece may be coming down the column already.
            for (int y = row; y < row + 3; y++)
            {
                Assert.True(Grid.GetBlock(x, y) == null || Grid.GetBlock(x, y) == Spawner.Instance.Current);
            }
            Assert.True(Spawner.Score - score >= ScoreLookup.GetScore(ScoreType.Match3));
            Assert.Equal(Spawner.Score.ToString("N0"), StartedGame.Part("GameView/Quest/Score").GetComponent<UILabel>().text);
        }
        finally
        {
            BackToMenu();
        }
    }

    [Fact]
    public void TheBoostScreenKeepsTwoBoostsAndWithoutALifeOpensAddEnergy()
    {
        try
        {
            OpenBoostScreen();
            Gizmo_Selector selector = StartedGame.Part("Play").GetComponent<Gizmo_Selector>();
            foreach (GizsmoSelectButton b in selector.Buttons)
            {
                selector.AddToSelection(b);
            }
            Assert.False(selector.Buttons[0].IsSelected);
            Assert.True(selector.Buttons[1].IsSelected && selector.Buttons[2].IsSelected);

            Defines.Energy = 0;
            StartedGame.Click("Play", 2f);

            Assert.Equal("AddEnergy", ScreenManager.TopScreenName);
            Assert.Equal("LevelMenu", ScreenManager.currentState);
        }
        finally
        {
            BackToMenu();
        }
    }
}
