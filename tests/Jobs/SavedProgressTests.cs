/*
 * Checks that energy and coins set on the started game reach the menu's label and the saved prefs,
 * and that a cloud sync treats coins and energy differently. Each test keeps the values it changes
 * and restores them in finally, marking a save so the restored values are written before the next
 * class plays on.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using Xunit;

/// <summary>Saved progress on the started game: the menu shows it, and the save pump writes it.</summary>
public class SavedProgressTests : IClassFixture<StartedGame>
{
    [Fact]
    public void SpentEnergyShowsOnTheMenuAndIsSavedForTheNextStart()
    {
        int energy = Defines.Energy;
        try
        {
            Defines.Energy = 2;
            // The flag asks the save pump to write. The 0.2 s run lets it do so, and lets the hud
            // refresh, before the label and "CloudAndPrefs_CGV" are read.
            CloudAndPrefs.MarkForSave = true;
            EngineHost.Run(0.2f);
            Assert.Equal("Lives 2", StartedGame.Part("Hud/Lives/Count").GetComponent<UILabel>().text);
            Dictionary<string, object> saved = (Dictionary<string, object>)Json.Deserialize(PlayerPrefs.GetString("CloudAndPrefs_CGV"));
            Assert.Equal(2, saved["Energy"]);
        }
        finally
        {
            Defines.Energy = energy;
            // Marked again so that later tests find the restored energy saved, not 2.
            CloudAndPrefs.MarkForSave = true;
            EngineHost.Run(0.2f);
        }
    }

    /// <summary>A cloud sync adds the cloud's change to a cloud-saved count and leaves local-only values out.</summary>
    [Fact]
    public void CloudSyncTakesTheCloudsCoinsAndKeepsLocalOnlyEnergy()
    {
        int coins = Defines.Coins;
        int energy = Defines.Energy;
        try
        {
            CloudAndPrefs.Set(PrefName.Coins, 5, true);
            Defines.Energy = 3;
            // The cloud offers 8 coins and 1 energy over local values of 5 and 3. Coins are
            // expected to end at 8 while energy stays 3.
            CloudAndPrefs.SyncCloudReceive(new Dictionary<string, object> { { "Coins", 8 }, { "Energy", 1 } });
            EngineHost.Run(0.2f);
            Assert.Equal(8, Defines.Coins);
            Assert.Equal(3, Defines.Energy);
            Assert.DoesNotContain("\"Energy\"", PlayerPrefs.GetString("CloudAndPrefs_CCV"));
        }
        finally
        {
            CloudAndPrefs.Set(PrefName.Coins, coins, true);
            Defines.Energy = energy;
            CloudAndPrefs.MarkForSave = true;
            StartedGame.BackToMenu();
        }
    }
}
