using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Rewards as the start hands them out: free stuff from the manifest that the asset server stand-in
/// serves, the daily return gift, and the lives screens.
/// </summary>
public class RewardTests : IClassFixture<StartedGame>
{
    const string AssetServer = "https://assets.example/assets/";

    /// <summary>The levels up to the given one won, then back on the level menu, as after games.</summary>
    static void WinUpTo(int level)
    {
        for (int l = 1; l <= level; l++)
        {
            Defines.SetLevelScore(l, LevelParser.Loaded_ScoreInfo(l.ToString())[1]);
        }
        ScreenManager.RemoveScreen(ScreenManager.TopScreen, null, false);
        ScreenManager.AddScreen("LevelMenu");
        EngineHost.Run(3f);
        StartedGame.BackToMenu();
    }

    /// <summary>The start's check for the daily gift, as a new start of the game runs it.</summary>
    static void StartAgain()
    {
        typeof(DailyReturns).GetField("checkedForReturn", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        DailyReturns.CheckForReturn();
        EngineHost.Run(1f);
    }

    [Fact]
    public void FreeStuffFromTheServedManifestIsGrantedOnceAndRemembered()
    {
        // The start found no manifest; its retry, five minutes on, finds the stand-in's.
        KeyValuePair<string, string> map = new KeyValuePair<string, string>(AssetServer, Path.Combine(Resources.Root, "..", "stubs", "AssetServer") + "/");
        WWW.UrlMap.Add(map);
        int swaps = Defines.Color_Swap;
        try
        {
            for (int i = 0; i < 70 && !ScreenManager.Contains("FreeStuff"); i++)
            {
                EngineHost.Run(5f);
            }
            Assert.Equal("FreeStuff", ScreenManager.TopScreenName);
            Assert.Equal("A welcome gift: three colour swaps!", StartedGame.Part("Message").GetComponent<UILabel>().text);
            Assert.Equal(swaps + Store.GetStoreObject(1).Amount, Defines.Color_Swap);
            StartedGame.Click("Close", 1f);
            Assert.Equal("LevelMenu", ScreenManager.TopScreenName);
            Assert.Contains("\"1\"", PlayerPrefs.GetString("FreeStuffPersistant"));

            // A later manifest with the same reward gives nothing again.
            InitialManifest.OnManifestUpdated(true);
            EngineHost.Run(1f);
            Assert.Equal("LevelMenu", ScreenManager.TopScreenName);
            Assert.Equal(swaps + Store.GetStoreObject(1).Amount, Defines.Color_Swap);
        }
        finally
        {
            WWW.UrlMap.Remove(map);
            StartedGame.BackToMenu();
        }
    }

    [Fact]
    public void TheDailyGiftComesOnTheFirstStartOfADayOnceLevelFiveIsWon()
    {
        List<StoreObj> granted = new List<StoreObj>();
        Action<StoreObj> grant = granted.Add;
        Store.OnSuccess += grant;
        try
        {
            PlayerPrefs.SetInt("DR_DOY", DateTime.Now.AddDays(-1).DayOfYear);
            if (Defines.GetHighScore(5) == 0)
            {
                StartAgain();
                Assert.Equal("LevelMenu", ScreenManager.TopScreenName);
                Assert.Equal(DateTime.Now.AddDays(-1).DayOfYear, PlayerPrefs.GetInt("DR_DOY"));
                WinUpTo(5);
            }

            StartAgain();
            Assert.Equal("DailyReturn", ScreenManager.TopScreenName);
            Assert.Empty(granted);
            StartedGame.Click("Box", 2f);
            int gift = StartedGame.Part("Box").GetComponent<DailyReturns>().Gift;
            Assert.Equal(new[] { Store.GetStoreObject(gift + 50) }, granted);
            Assert.Equal(DateTime.Now.DayOfYear, PlayerPrefs.GetInt("DR_DOY"));
            StartedGame.Click("Box/Close", 1f);
            Assert.Equal("LevelMenu", ScreenManager.TopScreenName);

            StartAgain();
            Assert.Equal("LevelMenu", ScreenManager.TopScreenName);
            Assert.Single(granted);
        }
        finally
        {
            Store.OnSuccess -= grant;
            StartedGame.BackToMenu();
        }
    }

    [Fact]
    public void TheLivesScreenOffersFreePlayForALifeOnlyBelowFive()
    {
        int lives = Defines.Energy;
        try
        {
            WinUpTo(LevelSelect.FreePlayLevel - 1);
            // At five the hud's plus is gone.
            Defines.Energy = 5;
            EngineHost.Run(0.5f);
            Assert.False(StartedGame.Part("Hud/Lives/EnergyPlus").activeSelf);

            // Below five it shows the lives and the time to the next; every other close offers
            // free play for a life, so two closes cover both.
            Defines.Energy = 4;
            EngineHost.Run(0.5f);
            int offers = 0;
            for (int i = 0; i < 2; i++)
            {
                StartedGame.Click("Hud/Lives/EnergyPlus");
                Assert.False(StartedGame.Part("FivePlus").activeSelf);
                Assert.Equal("Lives 4", StartedGame.Part("FourMinus/Count").GetComponent<UILabel>().text);
                Assert.Matches(@"^Next life in \d+:\d\d$", StartedGame.Part("FourMinus/NextLife").GetComponent<UILabel>().text);
                StartedGame.Click("FourMinus/Close");
                if (ScreenManager.TopScreenName == "PlayFPForEnergy")
                {
                    offers++;
                    StartedGame.Click("Close");
                }
                Assert.Equal("LevelMenu", ScreenManager.TopScreenName);
            }
            Assert.Equal(1, offers);
            Assert.Equal(4, Defines.Energy);
        }
        finally
        {
            Defines.Energy = lives;
            StartedGame.BackToMenu();
        }
    }
}
