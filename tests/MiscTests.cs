using System.IO;
using UnityEngine;
using Xunit;

// Report a bug, the cheat guards, save backups, friends and the online
// tournament with Steam not running.
public class MiscTests
{
    // F5 opens the report window (the menu ignores its input meanwhile), Send writes the file.
    [Fact]
    public void F5ReportsABug()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do("key F5", "press CHANGE_CATEGORY_LEFT");
            Assert.True(BugReporter.Instance.isVisible);
            Assert.Equal(MenuManager.MenuState.LEVELS, MenuManager.Instance.currentState);

            game.Do("value BugDescription The float sinks", "click SendBugReport");
            Assert.False(BugReporter.Instance.isVisible);
            string[] reports = Directory.GetFiles(Path.Combine(game.DataDir, "BUG_REPORTS"));
            Assert.Single(reports);
            string report = File.ReadAllText(reports[0]);
            Assert.Contains("Scene: MainMenu", report);
            Assert.Contains("The float sinks", report);
        }
    }

    // With the Inspector's cheat switches off, F6 grants nothing and the cheat buttons hide.
    [Fact]
    public void CheatsDoNothingWhileSwitchedOff()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            PlayerSettingsMy settings = GlobalSettings.Instance.playerSettings;
            int money = settings.playersMoney;

            game.Do("key F6", "wait 0.1");
            Assert.Equal(money, (int)settings.playersMoney);
            Assert.Equal(1, (int)settings.playersLevel);
            Assert.Contains("nothing to click: CheatMoney", game.Do("click CheatMoney").Output.ToString());
            Assert.Equal(money, (int)settings.playersMoney);

            // The same key with the developer's switch on unlocks everything.
            GlobalSettings.Instance.turnOnMyCheats = true;
            game.Do("key F6", "wait 0.1");
            Assert.Equal(90000, (int)settings.playersMoney);
        }
    }

    // Every start copies the played profiles and the editor levels to BACKUPS; a corrupt save
    // is dropped at start, and the backup brings it back.
    [Fact]
    public void StartBacksUpSavesAndABackupRecoversACorruptSave()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            GlobalSettings.Instance.playerSettings.AddScore(50);
            GlobalSettings.Instance.playerSettings.Save();
            string level = Path.Combine(game.DataDir, "EDITOR_LEVELS", "level.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(level));
            File.WriteAllText(level, "level");

            new Session(game.DataDir, game.Output).Execute("key Space");
            string backup = Path.Combine(game.DataDir, "BACKUPS", "PROFILE_0");
            Assert.Equal(File.ReadAllText(Path.Combine(game.DataDir, "PROFILE_0")), File.ReadAllText(backup));
            Assert.True(File.Exists(Path.Combine(game.DataDir, "BACKUPS", "EDITOR_LEVELS", "level.txt")));

            File.WriteAllText(Path.Combine(game.DataDir, "PROFILE_0"), "garbage");
            Session again = new Session(game.DataDir, game.Output);
            again.Execute("key Space");
            again.Execute("wait 0.1");
            SaveManager saveManager = GlobalSettings.Instance.saveManager;
            Assert.False(saveManager.GetProfile(0).wasCreated);
            Assert.False(File.Exists(Path.Combine(game.DataDir, "PROFILE_0")));
            Assert.True(File.Exists(backup));

            // The support's Inspector button; the next start finds the profile again.
            saveManager.RecoverBackup();
            again = new Session(game.DataDir, game.Output);
            again.Execute("key Space");
            again.Execute("wait 0.1");
            again.Execute("click Profile1");
            Assert.Equal("Anna", GlobalSettings.Instance.playerSettings.playersName);
            Assert.Equal(50, (int)GlobalSettings.Instance.playerSettings.playersScore);
        }
    }

    // Offline the friends list stays empty and the room's player list is not offered.
    [Fact]
    public void NoFriendsListedWithoutSteam()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do("click Friends");
            PlayersGUI players = Object.FindObjectOfType<PlayersGUI>();
            Assert.Equal(MenuManager.MenuState.PLAYERS, MenuManager.Instance.currentState);
            Assert.Equal(PlayersGUI.State.FRIENDS, players.currentState);
            Assert.True(players.friendsParent.activeSelf);
            Assert.Empty(players.friendsWidgetsList);
            Assert.Contains("nothing to click: PlayersTab", game.Do("click PlayersTab").Output.ToString());
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    // In a game the pause menu's button and the TOURNAMENT panel show the online
    // tournament; a level limit hides the sign-up; signing up is kept in the profile, but without
    // Steam no ranking arrives, so no reward is ever offered.
    [Fact]
    public void OnlineTournamentSignUpButNoRewardWithoutSteam()
    {
        using (TestGame game = new TestGame())
        {
            FisherySessionTests.EnterFishery(game);
            int money = GlobalSettings.Instance.playerSettings.playersMoney;
            GlobalTournamentManager.GlobalTournamentDefinition tournament = GlobalTournamentManager.Instance.currentTournament;
            tournament.playerLevel = new Vector2(5f, 666f);
            // The pause menu's tournament button shows the tournament and its time left.
            game.Do("press PAUSE");
            Assert.Contains("OnlineTournamentName: TOURNAMENT/WEEKLY", game.Session.ScreenText());
            Assert.Contains("OnlineTournamentStatus: TOURNAMENT/TIME_LEFT:\n", game.Session.ScreenText());
            game.Do("click OnlineTournament");
            GlobalTournamentScreen screen = Object.FindObjectOfType<GlobalTournamentScreen>();
            Assert.True(screen.isVisible);
            Assert.Contains("TOURNAMENT/TIME_LEFT", screen.wholeInfoText.text);
            Assert.False(screen.signInButton.gameObject.activeSelf);

            tournament.playerLevel = new Vector2(0f, 666f);
            game.Do("press PAUSE", "press PAUSE", "click OnlineTournament", "click TournamentSignIn");
            Assert.True(tournament.isSignedUp);
            Assert.True(screen.signInText.gameObject.activeSelf);
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
                Assert.True(reader.Read<bool>("currentTournament_isSignedUp"));
            game.Do("wait 2");
            Assert.Empty(screen.widgetsList);
            Assert.False(screen.getRewardButton.gameObject.activeSelf);
            Assert.Equal(money, (int)GlobalSettings.Instance.playerSettings.playersMoney);

            // A difficulty alone as the restriction is shown whole.
            tournament.difficulties.Add(PlayerSettingsMy.Difficulty.CASUAL);
            game.Do("press PAUSE", "press PAUSE", "click OnlineTournament");
            Assert.Equal("GUI/PROFILES_DIFFICULTY: GUI/PROFILES_DIFFICULTY_NORMAL", screen.restrictionsValue.text);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }
}
