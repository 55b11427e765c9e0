using System.IO;
using LapinerTools.uMyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The fishery editor. It hides the menu and makes the test game local; Play needs a save
// newer than the last edit and a spawn point; the saved level is played with its name and spawn
// point; leaving the test goes back to the editor, and leaving the editor restores the menu's
// multiplayer choice.
public class EditorTests
{
    /// <summary>
    /// The header of the open text popup, or null when none is open.
    /// </summary>
    static string Popup()
    {
        uMyGUI_PopupText popup = Object.FindObjectOfType<uMyGUI_PopupText>();
        return popup != null ? popup.m_header.text : null;
    }

    [Fact]
    public void PlaceSaveAndTestPlayAFishery()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            // Multiplayer is chosen first so that the test can see the editor switch it off and
            // leaving the editor switch it back on.
            game.Do("value GameType 1");
            LevelsManager levels = GlobalSettings.Instance.levelsManager;
            Assert.True(levels.isMultiplayer);
            game.Do("click Back", "click GameModes");
            game.Do("click MoreGameModes", "click Editor", "wait 0.1");
            Assert.Equal("FisheryEditor", SceneManager.GetActiveScene().name);
            Assert.False(MenuManager.Instance.gameObject.activeSelf);
            Assert.False(levels.isMultiplayer);

            game.Do("click Play", "wait 0.5");
            // Play before any save is refused with the unsaved-changes popup.
            Assert.Equal("EDITOR/UNSAVED_CHANGES", Popup());
            Assert.Contains("PopupMessage: EDITOR/UNSAVED_CHANGES_MSG", game.Session.ScreenText());
            // A saved but empty level is refused for its missing spawn point and water.
            game.Do("click PopupOk", "click Save", "click Play", "wait 0.5");
            Assert.Equal("Game logic objects missing!", Popup());
            // Placing objects makes the level unsaved again, so Play is refused once more and the
            // editor scene stays.
            game.Do("click PopupOk", "click PlaceSpawnPoint", "click PlaceWater", "click Play", "wait 0.5");
            Assert.Equal("EDITOR/UNSAVED_CHANGES", Popup());
            Assert.Equal("FisheryEditor", SceneManager.GetActiveScene().name);

            // Play works only after the name is set and the level is saved again; the save goes to
            // EDITOR_LEVELS/level.txt under the data directory.
            game.Do("click PopupOk", "click FisheryParams", "value FisheryNameInput Quiet Pond", "click CloseFisheryParams");
            game.Do("click Save", "click Play", "wait 0.5");
            Assert.True(File.Exists(Path.Combine(game.DataDir, "EDITOR_LEVELS", "level.txt")));
            Assert.Equal("FisheryEditor_Game", SceneManager.GetActiveScene().name);
            // The game scene needs a further moment before the GameController is initialized.
            game.Do("wait 0.5");
            GameController gameController = GameController.Instance;
            Assert.True(gameController.isInitialized);
            Assert.Equal("Quiet Pond", gameController.fisheryEditorGame.fisherynameMetaData);
            // The player starts at the placed spawn point, here at (0, 1, 0).
            Assert.Equal(new Vector3(0f, 1f, 0f), gameController.fishingPlayer.startTransform.position);
            Assert.NotNull(gameController.fishingPlayer.currentHands);
            Assert.Equal(FishingPlayer.PlayerState.FISHING, gameController.fishingPlayer.currentState);

            // Leaving the test play reloads the editor with the saved level: its spawn point and
            // name are back.
            game.Do("press PAUSE", "click ExitLevel", "wait 0.5");
            Assert.Equal("FisheryEditor", SceneManager.GetActiveScene().name);
            Assert.NotNull(Object.FindObjectOfType<SpawnPoint>());
            Assert.Equal("Quiet Pond", FisheryEditor.Instance.fisheryEditorParams.GetFisheryName());
            // Exit goes to the main menu's LEVELS panel with multiplayer restored.
            game.Do("click Exit", "wait 0.1");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.True(levels.isMultiplayer);
            Assert.Equal(MenuManager.MenuState.LEVELS, MenuManager.Instance.currentState);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    /// <summary>
    /// A new profile, then GameModes, MoreGameModes and Editor.
    /// </summary>
    static void OpenEditor(TestGame game)
    {
        game.Do(ProfileTests.CreateProfile);
        game.Do("click Back", "click GameModes", "click MoreGameModes", "click Editor", "wait 0.1");
    }

    // The editor's help: Next and Previous turn its pages, each button hidden at its end. The
    // terrain brush's target height shows metres of the level's terrain.
    [Fact]
    public void TurnTheEditorHelpPagesAndSetTheTerrainHeight()
    {
        using (TestGame game = new TestGame())
        {
            OpenEditor(game);
            game.Do("click ShowEditorHelp");
            FisheryEditorHelp help = Object.FindObjectOfType<FisheryEditorHelp>();
            Assert.True(help.helpPages[0].activeSelf);
            // On the first page there is no Previous button.
            Assert.False(help.prevBtn.gameObject.activeSelf);

            // Two Nexts reach the last page, where Next is hidden; Previous shows it again.
            game.Do("click EditorHelpNext", "click EditorHelpNext");
            Assert.False(help.helpPages[1].activeSelf);
            Assert.True(help.helpPages[2].activeSelf);
            Assert.False(help.nextBtn.gameObject.activeSelf);
            game.Do("click EditorHelpPrev");
            Assert.True(help.helpPages[1].activeSelf);
            Assert.True(help.nextBtn.gameObject.activeSelf);

            game.Do("value TerrainHeight 0.25");
            // A slider value of 0.25 reads 50 m.
            Assert.Contains("TerrainHeightText: 50 m", game.Session.ScreenText());
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    // The water settings' sliders turn the waves' direction and set their directionality; the
    // saved level's test play has them.
    [Fact]
    public void TheWaterDirectionSlidersSetTheLevelsWaves()
    {
        using (TestGame game = new TestGame())
        {
            OpenEditor(game);
            WaterSettings water = FisheryEditor.Instance.waterSettings;
            // The spawn point and water are placed first, because Play refuses a level without
            // them.
            game.Do("click PlaceSpawnPoint", "click PlaceWater", "click WaterSettings", "value WaterDirection 90", "value WaterDirectionality 0.5");
            Assert.Equal(90f, water.GetDirection());
            // The direction pointer is turned to the same yaw, compared to 3 decimals.
            Assert.Equal(90f, water.waterDirectionPointer.eulerAngles.y, 3);
            Assert.Contains("WaterDirectionLabel: 90°", game.Session.ScreenText());
            // A directionality of 0.5 reads 50 %.
            Assert.Contains("WaterDirectionalityLabel: 50 %", game.Session.ScreenText());

            // Save comes before Play, since Play needs a save newer than the last edit.
            game.Do("click CloseWater", "click Save", "click Play", "wait 1");
            Assert.Equal("FisheryEditor_Game", SceneManager.GetActiveScene().name);
            Assert.Equal(90f, GameController.Instance.fisheryEditorGame.waterSettings.GetDirection());
            Assert.Equal(0.5f, GameController.Instance.fisheryEditorGame.waterSettings.GetDirectionality());
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }
}
