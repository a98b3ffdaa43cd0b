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

    static void BackToMenu()
    {
        while (ScreenManager.TopScreen.name != "LevelMenu")
        {
            ScreenManager.RemoveScreen(ScreenManager.TopScreen, null, false);
        }
        EngineHost.Run(0.2f);
    }

    [Fact]
    public void PaidItemIsRefusedUnpaidAndGrantsNothing()
    {
        int swaps = Defines.Color_Swap;
        try
        {
            Buy(1);
            Close("CheckConnection");
            Assert.Equal(new[] { false }, Answers);
            Assert.Equal("LevelMenu", ScreenManager.TopScreen.name);
            Assert.Equal(swaps, Defines.Color_Swap);
        }
        finally
        {
            BackToMenu();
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
            BackToMenu();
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
            BackToMenu();
        }
    }

    [Fact]
    public void GateStaysClosedUnpaidAndOpensWhenTheTestPays()
    {
        int chapter = Defines.CurrentChapter;
        try
        {
            ScreenManager.AddScreen("Gate");
            EngineHost.Run(0.5f);
            StartedGame.Click("Unlock");
            StartedGame.Click("OK");
            Assert.Equal("Gate", ScreenManager.TopScreen.name);
            Assert.Equal(chapter, Defines.CurrentChapter);

            UnityPurchasing.PayNextPurchaseForTest();
            StartedGame.Click("Unlock");
            StartedGame.Click("OK");
            Assert.False(ScreenManager.Contains("Gate"));
            Assert.Equal(LevelSelect.levelToButton[LevelSelect.CurrentLevel.ToString()].Chapter, Defines.CurrentChapter);
        }
        finally
        {
            BackToMenu();
        }
    }
}
