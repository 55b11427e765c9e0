using UnityEngine;
using Xunit;

// The help pages, and the tutorial chain the first visit to HELP shows: it freezes time, can
// be closed only after its delay, leads to the next panel, and skipping turns tutorials off; what
// was shown and the switch are kept in the profile.
public class TutorialTests
{
    [Fact]
    public void HelpPagesAndTheStartTutorials()
    {
        using (TestGame game = new TestGame())
        {
            // This uses the profile sequence that leaves tutorials on, unlike CreateProfile.
            game.Do(ProfileTests.CreateProfileWithTutorials);
            TutorialManager tutorials = TutorialManager.Instance;
            game.Do("click Help");
            HelpManager help = Object.FindObjectOfType<HelpManager>();
            GameObject page1 = help.helpWindows[0].gameObject;
            GameObject page2 = help.helpWindows[1].gameObject;
            Assert.True(page1.activeSelf);
            Assert.False(page2.activeSelf);

            game.Do("click HelpNext");
            Assert.False(page1.activeSelf);
            Assert.True(page2.activeSelf);
            // On the last page HelpNext is no longer clickable.
            Assert.Contains("nothing to click", game.Do("click HelpNext").Output.ToString());
            game.Do("click HelpPrev");
            Assert.True(page1.activeSelf);

            // START_01 appears only after a short wait on the help screen.
            game.Do("wait 0.5");
            TutorialPanel first = tutorials.FindTutorial(TutorialManager.TutorialsId.START_01);
            Assert.Same(first, tutorials.GetCurrentTutorial());
            // An open tutorial stops time and activates the input block.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(tutorials.inputBlock.activeSelf);
            // Space before the panel's delay has passed does not close it.
            game.Do("key Space", "wait 0.1");
            Assert.True(first.IsVisible());

            // The delay still runs out with the time scale at 0, so it is not counted in scaled
            // time.
            game.Do("wait 2", "key Space", "wait 0.1");
            TutorialPanel second = tutorials.FindTutorial(TutorialManager.TutorialsId.START_02);
            Assert.False(first.IsVisible());
            Assert.True(second.IsVisible());
            Assert.Equal(0f, Time.timeScale);

            // Skipping restores a time scale of 1, lifts the input block, switches tutorials off
            // and saves both the switch and the panels already shown.
            game.Do("click TutorialSkip");
            Assert.False(second.IsVisible());
            Assert.Equal(1f, Time.timeScale);
            Assert.False(tutorials.inputBlock.activeSelf);
            Assert.False(tutorials.isActive);
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
            {
                Assert.False(reader.Read<bool>("tutorialsActive"));
                Assert.True(reader.Read<bool>("tutorial_shown_0"));
                Assert.True(reader.Read<bool>("tutorial_shown_1"));
            }

            // With tutorials off, a new visit to HELP shows no panel.
            game.Do("click Back", "click Help", "wait 1");
            Assert.Null(tutorials.GetCurrentTutorial());
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    [Fact]
    public void OptionsSwitchTutorialsOffAndResetThem()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfileWithTutorials);
            TutorialManager tutorials = TutorialManager.Instance;
            game.Do("click Options", "click SkipTutorials", "click Help", "wait 1");
            Assert.False(tutorials.isActive);
            Assert.Null(tutorials.GetCurrentTutorial());

            // Reset turns tutorials back on and unticks the skip toggle, yet START_01 still counts
            // as shown while START_02 is cleared.
            game.Do("click Options", "click ResetTutorials");
            Assert.True(tutorials.isActive);
            Assert.False(Object.FindObjectOfType<BTN_OptionsSkipTutorials>().toggle.isOn);
            Assert.True(tutorials.WasTutorialShown(TutorialManager.TutorialsId.START_01));
            Assert.False(tutorials.WasTutorialShown(TutorialManager.TutorialsId.START_02));
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
            {
                Assert.True(reader.Read<bool>("tutorialsActive"));
                Assert.False(reader.Read<bool>("tutorial_shown_1"));
            }
        }
    }

    // In the fishery: the cast's landing shows REEL_01, which stops time until the player closes
    // it with the tutorial key; then the game runs on.
    [Fact]
    public void AFisheryTutorialStopsTimeUntilClosed()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfileWithTutorials);
            // GameType 0 followed by Play enters a fishery. The five seconds after the throw give
            // the cast time to land.
            game.Do("value GameType 0", "click Play", "wait 0.1");
            TutorialManager tutorials = TutorialManager.Instance;
            game.Do("hold THROW_FAR 1.5", "wait 5");
            TutorialPanel reel = tutorials.FindTutorial(TutorialManager.TutorialsId.REEL_01);
            Assert.Same(reel, tutorials.GetCurrentTutorial());
            Assert.Equal(0f, Time.timeScale);

            // The two seconds let the panel's close delay pass before the hide key is pressed.
            game.Do("wait 2", "press TUTORIAL_HIDE");
            Assert.False(reel.IsVisible());
            Assert.Null(tutorials.GetCurrentTutorial());
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }
}
