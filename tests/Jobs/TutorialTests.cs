using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using Xunit;

/// <summary>
/// The first levels' guided pieces: LevelParser queues them once per player (Defines.KnownTutorials),
/// the queue's activation opens their "Tutorial" stage, and "TutorialHelper" waits for the move.
/// </summary>
public class TutorialTests : IClassFixture<StartedGame>
{
    /// <summary>Starts the level as the menu's Play does and taps (its objective banner away).</summary>
    static void StartLevel(string level, float seconds = 0.5f)
    {
        Spawner.Clear(true);
        Assert.Equal(string.Empty, LevelParser.StartLevelTransition(level));
        EngineHost.Run(3f);
        StartedGame.Click(ScreenManager.TopScreenName == "ObjectiveShow" ? "Banner" : "Tap", seconds);
    }

    /// <summary>The level as a player who has not seen its pieces starts it.</summary>
    static void StartTutorialLevel(string level, string key)
    {
        Defines.KnownTutorials.Remove(key);
        StartLevel(level);
    }

    static void ClickTop(float seconds)
    {
        Assert.True(EngineHost.Click(ScreenManager.TopScreen));
        EngineHost.Run(seconds);
    }

    static int MovesLeft
    {
        get { return (int)((Condition.SpawnCount)Spawner.GameConditions.LC).Count; }
    }

    [Fact]
    public void LevelOnesFirstPieceOpensTheDragTutorialThatOneColumnsDragCloses()
    {
        try
        {
            StartTutorialLevel("1", "T1");
            Assert.Equal("Tutorial", ScreenManager.TopScreenName);
            Assert.IsType<FirstEverDec>(Spawner.Instance.NextCurrent.Decoration);
            ClickTop(2f);
            Assert.Equal("TutorialHelper", ScreenManager.TopScreenName);
            Block piece = Spawner.Instance.Current;
            Assert.IsType<FirstEverDec>(piece.Decoration);

            // The hand plays first; then a drag of one column moves the piece and closes it.
            EngineHost.Run(3.5f);
            EngineHost.Drag(new Vector2(1f, 0f));
            EngineHost.Run(0.2f);
            Assert.Equal("GameView", ScreenManager.TopScreenName);
            Assert.Equal(Gridv2.Grid.SpawnX + 1, Spawner.Instance.newX);
        }
        finally
        {
            StartedGame.BackToMenu();
        }
    }

    [Fact]
    public void AWrongDropOfAPositionedPieceIsRefundedAndComesAgain()
    {
        try
        {
            // Level 2's first piece is to go on the marked cell (2, 1); slammed in the spawn column it
            // lands on (3, 1).
            StartTutorialLevel("2", "T2");
            Assert.Equal("Tutorial", ScreenManager.TopScreenName);
            ClickTop(1.2f);
            ClickTop(0.2f);
            Decoration checker = Spawner.Instance.Current.Decoration;
            Assert.IsType<PositionTutorialChecker>(checker);
            int moves = MovesLeft;

            EngineHost.Swipe("down");
            EngineHost.Run(2f);
            Assert.Null(Gridv2.Grid.GetBlock(3, 1));
            // The pool may hand the same block out again: the retry is a new checker's piece.
            Block again = Spawner.Instance.Current;
            Assert.NotSame(checker, again.Decoration);
            Assert.Equal(BlockType.Red, again.Type);
            Assert.IsType<PositionTutorialChecker>(again.Decoration);
            Assert.Equal(moves, MovesLeft);
        }
        finally
        {
            StartedGame.BackToMenu();
        }
    }

    [Fact]
    public void ATutorialShownOnceIsSavedAndNotShownAgain()
    {
        try
        {
            StartTutorialLevel("1", "T1");
            Assert.Equal("Tutorial", ScreenManager.TopScreenName);
            IDictionary<string, object> saved = (IDictionary<string, object>)Json.Deserialize(PlayerPrefs.GetString("CloudAndPrefs_CGV"));
            Assert.Contains("T1", (List<object>)saved["Tutorial"]);
            StartedGame.BackToMenu();

            StartLevel("1", 2f);
            Assert.False(LevelParser.IsTutorialLevel);
            Assert.Equal("GameView", ScreenManager.TopScreenName);
            Assert.Null(Spawner.Instance.Current.Decoration);
        }
        finally
        {
            StartedGame.BackToMenu();
        }
    }
}
