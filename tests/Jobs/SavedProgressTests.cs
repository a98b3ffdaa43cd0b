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
            CloudAndPrefs.MarkForSave = true;
            EngineHost.Run(0.2f);
            Assert.Equal("Lives 2", StartedGame.Part("Hud/Lives/Count").GetComponent<UILabel>().text);
            Dictionary<string, object> saved = (Dictionary<string, object>)Json.Deserialize(PlayerPrefs.GetString("CloudAndPrefs_CGV"));
            Assert.Equal(2, saved["Energy"]);
        }
        finally
        {
            Defines.Energy = energy;
            CloudAndPrefs.MarkForSave = true;
            EngineHost.Run(0.2f);
        }
    }
}
