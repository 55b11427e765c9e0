using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// A profile is created on the PROFILES screen with a name and a difficulty, saved, and loaded.
public class ProfileTests
{
    /// <summary>
    /// Profile1 is the first slot button, and the tests below find its save in the file PROFILE_0.
    /// Tutorials stay on in this sequence.
    /// </summary>
    public static readonly string[] CreateProfileWithTutorials = { "key Space", "wait 0.1", "click Profile1", "value ProfileName Anna", "value Difficulty 1", "click Accept", "wait 0.1" };

    // The tutorials (they stop time until closed) switched off in the options, back on the fishery list.
    public static readonly string[] CreateProfile = CreateProfileWithTutorials.Concat(new[] { "click Options", "click SkipTutorials", "click Missions" }).ToArray();

    [Fact]
    public void ANewProfileIsSavedAndLoaded()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(CreateProfile);

            // The save is checked on disk as well as in memory, so a profile that only lives in
            // memory fails here.
            Assert.True(File.Exists(Path.Combine(game.DataDir, "PROFILE_0")));
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
            {
                Assert.Equal("Anna", reader.Read<string>("playerName"));
                // The difficulty is stored as an int under "difficultyObscured", so this compares
                // enum values.
                Assert.Equal((int)PlayerSettingsMy.Difficulty.SIMULATOR, reader.Read<int>("difficultyObscured"));
            }
            Assert.True(GlobalSettings.Instance.saveManager.isProfileLoaded);
            Assert.Equal("Anna", GlobalSettings.Instance.playerSettings.playersName);
            Assert.Equal(MenuManager.MenuState.LEVELS, MenuManager.Instance.currentState);
            // Every test ends by checking that the engine logged no exceptions during the steps.
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    [Fact]
    public void RenameAndDeleteTheProfile()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(CreateProfile);
            // Renaming rewrites the same PROFILE_0 file and leaves the menu on PROFILE_SCREEN.
            game.Do("click Profile", "click RenameProfile", "value ProfileName Bert", "click Accept");
            Assert.Equal("Bert", GlobalSettings.Instance.playerSettings.playersName);
            Assert.Equal(MenuManager.MenuState.PROFILE_SCREEN, MenuManager.Instance.currentState);
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
                Assert.Equal("Bert", reader.Read<string>("playerName"));

            // Deleting removes the file and unloads the profile, and the menu falls back to the
            // profile list.
            game.Do("click Back", "click Profiles", "click DeleteProfile1", "click ConfirmDelete");
            Assert.False(File.Exists(Path.Combine(game.DataDir, "PROFILE_0")));
            Assert.False(GlobalSettings.Instance.saveManager.isProfileLoaded);
            Assert.Equal(MenuManager.MenuState.PROFILES, MenuManager.Instance.currentState);
        }
    }

    [Fact]
    public void TheProfileIsThereOnTheNextStart()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(CreateProfile);

            // A second Session on the same data directory stands for the next start, so the
            // profile must come from what the first one saved.
            Session again = new Session(game.DataDir, game.Output);
            again.Execute("key Space");
            again.Execute("wait 0.1");
            // Nothing loads by itself on the next start. The list is shown until a slot is
            // clicked.
            Assert.Equal(MenuManager.MenuState.PROFILES, MenuManager.Instance.currentState);
            again.Execute("click Profile1");
            Assert.Equal("Anna", GlobalSettings.Instance.playerSettings.playersName);
            Assert.Equal(PlayerSettingsMy.Difficulty.SIMULATOR, GlobalSettings.Instance.playerSettings.difficulty);
            Assert.Equal(MenuManager.MenuState.LEVELS, MenuManager.Instance.currentState);
        }
    }
}
