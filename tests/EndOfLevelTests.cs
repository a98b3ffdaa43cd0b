/*
 * Builds a small live game and checks how a level ends: a win and a loss holding together, leaving
 * free play from the pause menu, flickering-block counts, and splats. Play sets up the scene
 * through static fields (Initalizer, ScreenManager, Spawner, the "BD" generator). Dispose resets
 * those statics after each test, because every class in the "Engine" collection shares them and
 * xUnit runs that collection's classes one after another. Exceptions logged while a test runs are
 * gathered in Errors so that each test can assert that none were raised.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Gridv2;
using MiniJSON;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the end of a level rests on: the win is checked before the loss after a move, leaving
/// free play from the pause menu, and the objectives a level is won by (flickering blocks, splats).
/// </summary>
[Collection("Engine")]
public class EndOfLevelTests : EngineTest, IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this list only ever holds the current test's
    /// exceptions.
    /// </summary>
    List<string> Errors = new List<string>();

    /// <summary>
    /// xUnit calls this after each test, whether it passed or failed. Setting Debug.Logged to null
    /// detaches this instance's hook, so a later test cannot add to this list.
    /// </summary>
    public void Dispose()
    {
        Spawner.Clear(true);
        Spawner.IsFreeMode = false;
        Spawner.LoadedLevel = 0;
        Debug.Logged = null;
        ScreenManager.currentState = string.Empty;
        ScreenManager._TopScreenName = "Init";
    }

    static void RunToEnd(IEnumerator init)
    {
        while (init.MoveNext())
        {
        }
    }

    /// <summary>
    /// An empty 6x8 board in the Game state with the session's view and the given conditions;
    /// pieces come red and the player has tapped to start.
    /// </summary>
    void Play(ICondition wc, ICondition lc)
    {
        // Only exceptions are collected; warnings and plain logs pass through without failing a
        // test.
        Debug.Logged = (type, text) =>
        {
            if (type == LogType.Exception)
            {
                Errors.Add(text);
            }
        };
        DefinesTests.LoadPrefs();
        // The particle and animation lookups are static, so they are loaded by the first test that
        // needs them and reused by the rest of the process.
        if (ParticleCatalog.ParticleLookup.Count == 0)
        {
            RunToEnd(ParticleCatalog.Init());
        }
        if (Animv2Def.Lookup.Count == 0)
        {
            RunToEnd(Animv2Def.Init());
        }
        GameObject cam = new GameObject("Camera");
        cam.tag = "MainCamera";
        Initalizer.MainGameCamera = cam.AddComponent<Camera>();
        Initalizer.MovingGroup = new GameObject("MovingGroup");
        Initalizer.GridObj = new GameObject("GridObj");
        Initalizer.GridObj.AddComponent<MeshFilter>().mesh = new Mesh() { uv = new Vector2[4] };
        UnityEngine.Object.Instantiate(Resources.Load("Scene/Spawner"));
        ScreenManager.currentState = "Game";
        ScreenManager._TopScreenName = "GameView";
        // The spawner is cleared before the board is sized to 6x8, so no blocks from an earlier
        // test remain.
        Spawner.Clear(true);
        Grid.SetGridAttributes(6, 8);
        // The generator is emptied and given a single red definition, so every piece that spawns
        // is red.
        Generator<BlockDefinition> colors = GeneratorEngine.AddGenerator<BlockDefinition>("BD");
        colors.Clear();
        colors.Add(new BlockDefinition() { Type = BlockType.Red });
        Spawner.GameConditions = new Conditions(wc, lc);
        Spawner.PlayerTapped = true;
    }

    [Fact]
    public void ATimedLevelWhoseTimeRunsOutPastItsTargetIsWonNotLost()
    {
        // One second on the clock. The score is set to 100 beforehand, so the Score(100) win
        // condition already holds when the time runs out.
        Condition.Timed time = new Condition.Timed(1);
        Play(new Condition.Score(100), time);
        Spawner.Score = 100;

        // The piece takes the last second; it lands and both conditions hold at once.
        EngineHost.Run(1.3f);
        // The down swipe slams the piece, and the 8 s run gives it time to land and for the end
        // sequence to reach its fill-grid stage.
        EngineHost.Swipe("down");
        EngineHost.Run(8f);

        Assert.True(time.TimeRemaining <= 0);
        // Both conditions hold, and the test expects the win to be recorded rather than the loss.
        Assert.True((bool)Spawner.EndGameStats["Win"]);
        Assert.Equal(GameState.FillGrid, Spawner.GameOverStage);
        Assert.Empty(Errors);
    }

    /// <summary>A free-play score of 10000 gives a life back.</summary>
    [Fact]
    public void QuittingFreePlayFromPauseKeepsTheScoreAndTakesNoLife()
    {
        // No board is built here: only the prefs and the static free-play flags are set, with
        // level -1 as the free-play index whose high score is read back below.
        DefinesTests.LoadPrefs();
        Spawner.IsFreeMode = true;
        Spawner.LoadedLevel = -1;
        Spawner.GameConditions = new Conditions(null, null);
        Spawner.Score = 10000;
        int energy = Defines.Energy;

        new GameObject("Menu").AddComponent<PauseToMenu_CheckForLifeReturn>().Clicked();

        Assert.Equal(energy + 1, Defines.Energy);
        Assert.Equal(10000, Defines.GetHighScore(-1));
    }

    [Fact]
    public void ThePauseMenuCountsTheFlickeringBlocksStillToLight()
    {
        Play(null, null);
        List<Block> lights = new List<Block>();
        foreach (BlockType type in new[] { BlockType.Red, BlockType.Blue, BlockType.Green })
        {
            // The three blocks are placed at x = 0, 1 and 2 on row 0. The half-second run that
            // follows lets them settle before the condition takes them.
            Block b = Spawner.CreateBlock(BlockState.AtRest, type);
            b.transform.position = new Vector3(lights.Count, 0, 0);
            Grid.AddBlock(b);
            lights.Add(b);
        }
        EngineHost.Run(0.5f);
        // The condition is given a copy of the list, so it does not share the test's own list.
        Condition.LightSwitch flicker = new Condition.LightSwitch(new List<Block>(lights), 5);
        Assert.Equal("3 blocks to light", flicker.GetVisualStatus(ConditionStatus.Pause));

        // Destroying one block leaves two still to light, so the condition is not yet met, and the
        // status text drops from 3 to 2.
        lights[0].ImmediateDestory();
        Assert.False(flicker.RunCondition());

        Assert.Equal("2 blocks to light", flicker.GetVisualStatus(ConditionStatus.Pause));
        // Saved and loaded now, the level still counts the block already lit.
        IDictionary save = new Hashtable();
        flicker.Serialize(ref save);
        // The MiniJSON round trip hands back long, double and generic collections instead of the
        // types written. The loaded condition must still report one of three blocks lit.
        Assert.Equal("1/3", new Condition.LightSwitch((IDictionary)Json.Deserialize(Json.Serialize(save))).Status);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ABlackenedSplatLosesItsLayerToOneMatchAndClearsAtTheNext()
    {
        Play(null, null);
        GridBonus.Clear();
        // The splat at (0,0) is red with one layer, and the short run lets it finish being created
        // before it is blackened.
        GridBonus.Create(0, 0, BlockType.Red, 1);
        EngineHost.Run(0.1f);
        GridBonus.Get(0, 0).IsBlack = true;

        // A blue match on a blackened splat removes only the black state. The board is still not
        // clear until the red match that follows.
        GridBonus.SearchAndUse(0, 0, BlockType.Blue, 0f);
        Assert.False(GridBonus.Get(0, 0).IsBlack);
        Assert.False(GridBonus.IsClear());

        GridBonus.SearchAndUse(0, 0, BlockType.Red, 0f);
        Assert.True(GridBonus.IsClear());
        Assert.Empty(Errors);
    }

    [Fact]
    public void ASplatSavedAsItClearsStaysClearedWhenTheSaveLoads()
    {
        Play(null, null);
        GridBonus.Clear();
        GridBonus.Create(0, 0, BlockType.Red, 1);
        GridBonus.Create(1, 0, BlockType.Blue, 1);
        EngineHost.Run(0.1f);
        // The red match is made with 1f rather than 0f, so the save is taken while that splat is
        // still clearing. After the save is loaded, the cell must be empty, and clearing the blue
        // splat leaves the whole board clear.
        GridBonus.SearchAndUse(0, 0, BlockType.Red, 1f);
        IDictionary save = new Hashtable();
        GridBonus.Serialize(ref save);

        GridBonus.Deserialize((IDictionary)Json.Deserialize(Json.Serialize(save)));
        EngineHost.Run(0.1f);

        Assert.Null(GridBonus.Get(0, 0));
        GridBonus.SearchAndUse(1, 0, BlockType.Blue, 0f);
        Assert.True(GridBonus.IsClear());
        Assert.Empty(Errors);
    }
}
