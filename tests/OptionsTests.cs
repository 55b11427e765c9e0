using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The OPTIONS panel. Each widget applies its value at once; the gameplay options are saved
// at once, sound (with the radio) and render settings when leaving OPTIONS, VR settings then only
// with a headset.
public class OptionsTests
{
    /// <summary>
    /// On a new Session over the same data directory, this passes the start screen and loads the
    /// saved first profile.
    /// </summary>
    static readonly string[] SelectProfile = { "key Space", "wait 0.1", "click Profile1" };

    /// <summary>
    /// The first component of type T on an object with that name; First throws if there is none.
    /// </summary>
    static T Widget<T>(string name) where T : Component
    {
        return Object.FindObjectsOfType<T>().First(c => c.gameObject.name == name);
    }

    [Fact]
    public void GraphicsOptionsApplyAndAreSavedWhenLeavingOptions()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            // AO is turned off by its click; ResetBCG sets the contrast back to 0 after it was set
            // to 30.
            game.Do("click Options", "value TextureQuality 1", "click AO", "value Contrast 30", "click ResetBCG");
            RenderSettingsMy render = GlobalSettings.Instance.renderSettings;
            Assert.Equal("1920 x 1080 60Hz", Widget<Text>("ResolutionCaption").text);
            Assert.Equal(1, render.currentTextureQuality);
            Assert.False(render.useAO);
            Assert.Equal(0f, render.cameraContrast);
            // Resolution 2 is 1280 x 720, and the click turns full screen off.
            game.Do("value Quality 1", "value Vsync true", "value FOV 80", "value Brightness 20", "value Resolution 2", "click Fullscreen");
            Assert.Equal(RenderSettingsMy.RenderQuality.LOW, render.currentQuality);
            Assert.Equal(1, QualitySettings.GetQualityLevel());
            Assert.Equal(1, QualitySettings.vSyncCount);
            Assert.Equal("GUI/OPTIONS_FOV: 80", Widget<Text>("FOVText").text);
            Colorful.BrightnessContrastGamma filter = render.cameraFilters.GetComponent<Colorful.BrightnessContrastGamma>();
            Assert.Equal(20f, filter.Brightness);
            Assert.True(filter.gameObject.activeSelf);
            Assert.Equal(1280, Screen.width);
            Assert.False(Screen.fullScreen);
            // Render settings are applied but not yet saved while OPTIONS is open, so the file
            // still holds VERY_HIGH.
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
                Assert.Equal((int)RenderSettingsMy.RenderQuality.VERY_HIGH, reader.Read<int>("currentQuality"));

            // Leaving OPTIONS saves them.
            game.Do("click Back");
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
            {
                Assert.Equal((int)RenderSettingsMy.RenderQuality.LOW, reader.Read<int>("currentQuality"));
                Assert.True(reader.Read<bool>("useVsync"));
                Assert.Equal(80f, reader.Read<float>("fov"));
                Assert.Equal(20f, reader.Read<float>("cameraBrightness"));
                Assert.Equal(1280, reader.Read<int>("resolutionWidth"));
            }
            game.Do("click Options");
            Assert.Equal(1280, Screen.width);
            Assert.Equal("1280 x 720 60Hz", Widget<Text>("ResolutionCaption").text);

            // A restart over the same data directory: the widgets show the saved values.
            Session again = new Session(game.DataDir, game.Output);
            foreach (string command in SelectProfile.Concat(new[] { "click Options" }))
                again.Execute(command);
            Assert.Equal(RenderSettingsMy.RenderQuality.LOW, GlobalSettings.Instance.renderSettings.currentQuality);
            Assert.Equal(1, Widget<Dropdown>("Quality").value);
            Assert.Equal(80f, Widget<Slider>("FOV").value);
            Assert.False(Widget<Toggle>("Fullscreen").isOn);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    // In a fishery's pause menu the HUD and the camera follow at once; a casual player sees
    // the bait indicator, and the camera bobs as he walks until the head bob is turned off.
    [Fact]
    public void GameplayOptionsAreSavedAtOnceAndReachTheFishery()
    {
        using (TestGame game = new TestGame())
        {
            // Difficulty 0 makes a casual profile, which shows the bait indicator.
            game.Do("key Space", "wait 0.1", "click Profile1", "value ProfileName Anna", "value Difficulty 0", "click Accept", "wait 0.1");
            Assert.True(GlobalSettings.Instance.playerSettings.IsCasual());
            // Walking with the head bob on lifts the camera more than 0.01 above its eye offset.
            game.Do("value GameType 0", "click Play", "wait 0.1", "axis MOVE_VERTICAL 1", "wait 0.1");
            FishingPlayer player = GameController.Instance.fishingPlayer;
            float eyes = player.ufpsCamera.PositionOffset.y;
            Assert.True(player.ufpsCamera.transform.localPosition.y - eyes > 0.01f);
            game.Do("axis MOVE_VERTICAL 0", "press PAUSE");
            // Exceptions are counted here, so the final check covers only what follows.
            int exceptions = EngineHost.ExceptionCount;
            game.Do("click Options");
            Assert.True(player.baitIndicatorCamera.enabled);
            float look = player.ufpsInput.MouseLookSensitivity.x;

            game.Do("click BaitIndicator", "value Sensitivity 5", "click HeadBob", "value FloatSize 2");
            Assert.False(player.baitIndicatorCamera.enabled);
            // A float size multiplier of 2 reads 150 %.
            Assert.Equal("GUI/OPTIONS_FLOAT_SIZE: 150 %", Widget<Text>("FloatSizeText").text);
            // Slider value 5 is saved as 0.5, and the look sensitivity becomes half of the value
            // read before.
            Assert.Equal(look * 0.5f, player.ufpsInput.MouseLookSensitivity.x, 4);
            // Gameplay options are already in PROFILE_0 while OPTIONS is still open.
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
            {
                Assert.False(reader.Read<bool>("showBaitIndicator"));
                Assert.Equal(0.5f, reader.Read<float>("mouseSensitivity"));
                Assert.False(reader.Read<bool>("headBob"));
                Assert.Equal(2f, reader.Read<float>("floatSizeMultiplier"));
            }
            // Without the head bob the camera keeps still as the player walks.
            Vector3 stood = player.transform.position;
            game.Do("click Resume", "axis MOVE_VERTICAL 1", "wait 0.1", "axis MOVE_VERTICAL 0");
            Assert.NotEqual(stood, player.transform.position);
            Assert.Equal(eyes, player.ufpsCamera.transform.localPosition.y, 3);
            Assert.Equal(exceptions, EngineHost.ExceptionCount);
        }
    }

    // RADIO is opened from OPTIONS and Back returns there.
    [Fact]
    public void VolumesAndTheRadioAreSavedWhenLeavingOptions()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do("click Options", "value Music 40", "value Ambient 20");
            // A slider value of 40 gives a volume of 0.4; the Ambient slider sets the
            // AmbientUnderwater category.
            Assert.Equal(0.4f, AudioController.GetCategoryVolume("Music"), 4);
            Assert.Equal(0.2f, AudioController.GetCategoryVolume("AmbientUnderwater"), 4);
            Assert.Equal("GUI/OPTIONS_MUSIC: 40%", Widget<Text>("MusicText").text);

            game.Do("click Radio", "click RadioOn", "click Station2");
            RadioManager radio = RadioManager.Instance;
            Assert.True(radio.isPlaying);
            Assert.True(AudioController.IsPlaying("Radio2"));
            game.Do("click Back");
            Assert.Equal(MenuManager.MenuState.OPTIONS, MenuManager.Instance.currentState);
            // The second Back leaves OPTIONS, and that saves the volumes and the radio.
            game.Do("click Back");
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
            {
                Assert.Equal(0.4f, reader.Read<float>("musicVolume"), 4);
                Assert.Equal(0.2f, reader.Read<float>("ambientVolume"), 4);
                Assert.True(reader.Read<bool>("isSetToPlay"));
                Assert.Equal("Radio 2", reader.Read<string>("radioStationName"));
            }

            Session again = new Session(game.DataDir, game.Output);
            foreach (string command in SelectProfile)
                again.Execute(command);
            // After a restart the volume, the playing radio and its station are back.
            Assert.Equal(0.4f, AudioController.GetCategoryVolume("Music"), 4);
            Assert.True(RadioManager.Instance.isPlaying);
            Assert.Equal("Radio 2", RadioManager.Instance.radioPlayer.Station.Name);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    // The language source holds two languages; a choice switches the language (the top bar's
    // and main menu's buttons change their text), is saved and comes back with the profile.
    [Fact]
    public void AChosenLanguageIsSavedWithTheProfile()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do("click Options");
            // Index 1 of the list is German.
            Assert.Equal(new[] { "English", "Deutsch" }, Widget<Dropdown>("Language").options.Select(o => o.text));
            Assert.Contains("MissionsText: Missions", game.Session.ScreenText());
            game.Do("value Language 1");
            Assert.Contains("MissionsText: Missionen", game.Session.ScreenText());
            // Back to the main menu shows its texts in German as well.
            Assert.Contains("FisheriesText: ANGELGEWÄSSER", game.Do("click Back").Session.ScreenText());
            Assert.Equal("German", LocalizationManager.CurrentLanguage);
            Assert.Equal("de", LocalizationManager.CurrentLanguageCode);
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
                Assert.Equal("German", reader.Read<string>("language"));

            Session again = new Session(game.DataDir, game.Output);
            foreach (string command in SelectProfile.Concat(new[] { "click Options" }))
                again.Execute(command);
            Assert.Equal("German", LocalizationManager.CurrentLanguage);
            Assert.Equal(1, Widget<Dropdown>("Language").value);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    // A clicked key button waits for a key; a pressed key becomes the binding, the wait times
    // out after 5 s; the bindings are saved when the tab closes and loaded at the next start, and
    // Default brings the default map back. In a fishery the new key casts, the default one no more.
    [Fact]
    public void RebindAKey()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do("click Options", "click TabControls", "click ThrowFar");
            ControlsManager controls = Object.FindObjectOfType<ControlsManager>();
            Assert.True(controls.pressParent.activeSelf);
            // The prompt shows the 5-second countdown.
            Assert.Equal("HUD_CONTROLS/CHANGING_KEY 5", controls.pressText.text);

            game.Do("key U", "wait 1");
            Assert.Equal("U", Widget<Text>("ThrowFarText").text);
            Assert.Equal("U", UtilitiesInput.GetActionKeyName("THROW_FAR"));
            Assert.False(controls.pressParent.activeSelf);

            // A click with no key pressed times out after 5 s, closing the prompt and keeping the
            // binding.
            game.Do("click ThrowFar", "wait 6");
            Assert.False(controls.pressParent.activeSelf);
            Assert.Equal("U", Widget<Text>("ThrowFarText").text);

            // Leaving the controls tab saves the bindings.
            game.Do("click TabOptions", "click Missions", "value GameType 0", "click Play", "wait 0.1");
            FishingHands hands = GameController.Instance.fishingPlayer.currentHands;
            // Each key is held for 1.5 s, then 3 s is left for the cast: the default B no longer
            // casts, the new U does.
            game.Do("key B 1.5", "wait 3");
            Assert.False(hands.bait.isOnWater);
            game.Do("key U 1.5", "wait 3");
            Assert.True(hands.bait.isOnWater);

            Session again = new Session(game.DataDir, game.Output);
            foreach (string command in SelectProfile.Concat(new[] { "click Options", "click TabControls" }))
                again.Execute(command);
            Assert.Contains("ThrowFarText: U", again.ScreenText());

            // ResetControls brings back the default B for THROW_FAR.
            again.Execute("click ResetControls");
            Assert.Contains("ThrowFarText: B", again.ScreenText());
            Assert.Equal("B", UtilitiesInput.GetActionKeyName("THROW_FAR"));
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    // The VR tab works without a headset, but leaving OPTIONS saves VR settings only with one;
    // the tab's Save button saves them.
    [Fact]
    public void AVRStyleIsSetButNotSavedWithoutAHeadset()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            // Rotate style 2 is FADE_STEP; without a headset, leaving OPTIONS keeps the saved
            // STEP.
            game.Do("click Options", "click TabVR", "value VRRotateStyle 2", "click Back");
            Assert.Equal(VRManager.PlayerRotateStyle.FADE_STEP, VRManager.Instance.playerRotateStyle);
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
                Assert.Equal((int)VRManager.PlayerRotateStyle.STEP, reader.Read<int>("vrPlayerRotateStyle"));

            // The tab's Save writes every VR setting, including the style set before.
            game.Do("click Options", "click TabVR", "value VRCameraHeight 1.5", "click VRLeftHand", "click VRREELING", "value VRReelSpeed 0.8", "click SaveVR");
            Assert.Equal("VR_OPTIONS/CAMERA_HEIGHT: 1.50m", Widget<Text>("VRCameraHeightText").text);
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
            {
                Assert.Equal((int)VRManager.PlayerRotateStyle.FADE_STEP, reader.Read<int>("vrPlayerRotateStyle"));
                Assert.Equal(1.5f, reader.Read<float>("vrCameraHeight"));
                Assert.True(reader.Read<bool>("vrLeftHanded"));
                Assert.False(reader.Read<bool>("vrReeling"));
                Assert.Equal(0.8f, reader.Read<float>("vrHandReelSpeedMultiplier"), 4);
            }
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }
}
