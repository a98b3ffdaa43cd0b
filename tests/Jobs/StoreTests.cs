using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Purchases as the game's callers make them: "Loader" with {"ID", "CB"} buys a store item through
/// the billing stand-in (unpaid unless the test pays) or with coins, shows the outcome, then calls
/// back once that screen is closed.
/// </summary>
public class StoreTests : IClassFixture<StartedGame>
{
    /// <summary>A coin item of the test's own: the catalogue sells nothing for coins.</summary>
    const int CoinItem = 900;

    readonly List<bool> Answers = new List<bool>();

    void Buy(int id)
    {
        ScreenManager.AddScreen("Loader", new Hashtable { { "ID", id }, { "CB", new Action<bool>(Answers.Add) } });
        EngineHost.Run(0.5f);
    }

    /// <summary>OK on the outcome screen; the loader then answers and closes.</summary>
    void Close(string outcome)
    {
        Assert.Equal(outcome, ScreenManager.TopScreen.name);
        Assert.Empty(Answers);
        StartedGame.Click("OK");
        Assert.False(ScreenManager.Contains("Loader"));
    }

    /// <summary>Levels from..to won with two stars, then back on the level menu, as after a game.</summary>
    static void Win(int from, int to)
    {
        for (int level = from; level <= to; level++)
        {
            Defines.SetLevelScore(level, LevelParser.Loaded_ScoreInfo(level.ToString())[1]);
        }
        ScreenManager.RemoveScreen(ScreenManager.TopScreen, null, false);
        ScreenManager.AddScreen("LevelMenu");
        EngineHost.Run(3f);
    }

    /// <summary>The lives screen's refill button buys through "Loader"; unpaid, no life is added.</summary>
    [Fact]
    public void TheLivesRefillIsRefusedUnpaid()
    {
        int energy = Defines.Energy;
        try
        {
            Defines.Energy = 4;
            ScreenManager.AddScreen("AddEnergy");
            EngineHost.Run(0.5f);
            StartedGame.Click("FourMinus/Refill");
            StartedGame.Click("OK");
            Assert.Equal("AddEnergy", ScreenManager.TopScreen.name);
            Assert.Equal(4, Defines.Energy);
            Assert.True(EngineHost.IsClickable(StartedGame.Part("FourMinus/Refill")));
        }
        finally
        {
            Defines.Energy = energy;
            StartedGame.BackToMenu();
        }
    }

    [Fact]
    public void PaidItemIsGrantedOnceWhenTheTestPays()
    {
        int swaps = Defines.Color_Swap;
        try
        {
            UnityPurchasing.PayNextPurchaseForTest();
            Buy(1);
            Close("SuccessPurchase");
            Assert.Equal(new[] { true }, Answers);
            Assert.Equal(swaps + Store.GetStoreObject(1).Amount, Defines.Color_Swap);
        }
        finally
        {
            StartedGame.BackToMenu();
        }
    }

    [Fact]
    public void CoinItemIsBoughtWithCoinsAndRefusedWithout()
    {
        if (Store.GetStoreObject(CoinItem) == null)
        {
            Store.LoadStore(new List<StoreObj> { new StoreObj { GameID = CoinItem, AnalyticName = "Coins test", Identifier = string.Empty, GameEnumType = (int)StoreDefinitions.ProductType.ColorSwap, Amount = 1, Cost = 5, CurrencyID = (int)StoreDefinitions.CurrencyType.Coins } });
        }
        int swaps = Defines.Color_Swap;
        try
        {
            Defines.Coins = 7;
            Buy(CoinItem);
            Close("SuccessPurchase");
            Assert.Equal(2, Defines.Coins);
            Assert.Equal(swaps + 1, Defines.Color_Swap);

            Answers.Clear();
            Buy(CoinItem);
            Close("CheckConnection");
            Assert.Equal(new[] { false }, Answers);
            Assert.Equal(2, Defines.Coins);
            Assert.Equal(swaps + 1, Defines.Color_Swap);
        }
        finally
        {
            StartedGame.BackToMenu();
        }
    }

    [Fact]
    public void GateStaysClosedUnpaidAndOpensWhenTheTestPays()
    {
        try
        {
            // Chapter 1 opens chapter 2 with no gate; the gate follows the last level of chapter 2
            // and of each chapter after it. Main-menu Play then pans to the gate.
            while (Defines.CurrentChapter < 2 || Defines.CurrentLevel < LevelSelect.chapterToGateLevel[Defines.CurrentChapter + 1])
            {
                int last = LevelSelect.chapterToGateLevel[Defines.CurrentChapter + 1] - 1;
                Win(Defines.CurrentLevel, last - 1);
                Win(last, last);
            }
            StartedGame.BackToMenu();
            int chapter = Defines.CurrentChapter;
            LevelSelectButton next = LevelSelect.levelToButton[LevelSelect.CurrentLevel.ToString()];
            StartedGame.Click("MainMenuGroup/Play", 3f);
            Assert.Equal("Gate", ScreenManager.TopScreen.name);

            StartedGame.Click("Unlock");
            Close("CheckConnection");
            Assert.Equal("Gate", ScreenManager.TopScreen.name);
            Assert.Equal(chapter, Defines.CurrentChapter);
            Assert.False(next.IsUnlocked);

            UnityPurchasing.PayNextPurchaseForTest();
            StartedGame.Click("Unlock");
            Close("SuccessPurchase");
            EngineHost.Run(3f);
            Assert.False(ScreenManager.Contains("Gate"));
            Assert.Equal(chapter + 1, Defines.CurrentChapter);
            Assert.True(next.IsUnlocked);
        }
        finally
        {
            StartedGame.BackToMenu();
        }
    }
}
