using System;
using System.IO;
using Xunit;

// The encyclopedia lists the species of the chosen scope, one row each, with the player's
// records, and a row picked shows its species' details; a pack's species is listed locked under
// "all" and its pack, hidden under the base game, and picking it opens the pack's store page
// instead of its details.
public class EncyclopediaTests
{
    [Fact]
    public void TheRowsShowTheRecordsAndALockedSpeciesOffersItsPack()
    {
        using (TestGame game = new TestGame())
        {
            // A catch in the first fishery makes a record, then back to the menu.
            FisherySessionTests.EnterFishery(game);
            Fish fish = FisheryCatchTests.LandAFish(game);
            game.Do("wait 6", "press PAUSE", "click ExitLevel", "wait 0.1");
            int exceptions = UnityEngine.EngineHost.ExceptionCount;
            game.Do("click Encyclopedia");

            EncyclopediaGUI encyclopedia = MenuManager.Instance.gamePanels[(int)MenuManager.MenuState.ENCYCLOPEDIA].GetComponent<EncyclopediaGUI>();
            FishManager.FishDefinition record = GlobalSettings.Instance.fishManager.GetFishDefinition(fish.species);
            Assert.Equal(5, encyclopedia.widgetsList.Count);
            EncyclopediaWidget row = encyclopedia.widgetsList.Find(w => w.fishDefinition == record);
            Assert.Equal("1", row.caughtCountText.text);
            Assert.Equal(UtilitiesUnits.GetWeightString(record.weight), row.biggestWeightText.text);
            Assert.Equal(UtilitiesUnits.GetLengthString(record.length), row.biggestLengthText.text);
            Assert.Equal(record.fishery, row.biggestFisheryText.text);
            Assert.False(row.dlcInfoParent.activeSelf);
            EncyclopediaWidget locked = encyclopedia.widgetsList.Find(w => w.fishDefinition.species == Fish.Species.AFRICAN_TIGERFISH);
            Assert.True(locked.dlcInfoParent.activeSelf);
            Assert.Equal(" -", locked.biggestWeightText.text);

            // The first row (the caught species) is shown in the details.
            Assert.Same(record, encyclopedia.widgetsList[0].fishDefinition);
            Assert.Equal("FISH/" + fish.species, encyclopedia.fishNameText.text);
            Assert.Equal("1", encyclopedia.caughtCountText.text);
            game.Do("click SelectFish 2");
            Assert.Equal("FISH/" + encyclopedia.widgetsList[1].fishDefinition.species, encyclopedia.fishNameText.text);

            game.Do("click EncyclopediaShowFish");
            Assert.StartsWith("Fish_" + encyclopedia.widgetsList[1].fishDefinition.species, MenuManager.Instance.modelViewerManager.currentObject.name);
            game.Do("click ModelViewerBack");

            game.Do("value FishScope 1");
            Assert.Equal(4, encyclopedia.widgetsList.Count);
            Assert.DoesNotContain(encyclopedia.widgetsList, w => w.fishDefinition.fromDLC.Count > 0);

            game.Do("value FishScope 3");
            Assert.Same(locked.fishDefinition, Assert.Single(encyclopedia.widgetsList).fishDefinition);
            string log = CapturedLog(() => game.Do("click SelectFish"));
            Assert.True(log.Contains("OpenURL: https://store.steampowered.com/app/"), log);
            Assert.False(locked.fishDefinition.isAvailableFromDLCs);
            Assert.False(DLCManager.Instance.IsDLCInstalled(DLCManager.DLC_ID.KARIBA_DAM));
            Assert.Equal(MenuManager.MenuState.ENCYCLOPEDIA, MenuManager.Instance.currentState);
            Assert.Equal(exceptions, UnityEngine.EngineHost.ExceptionCount);
        }
    }

    /// <summary>What the game logs (Debug.Log prints to standard output) while the action runs.</summary>
    public static string CapturedLog(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
