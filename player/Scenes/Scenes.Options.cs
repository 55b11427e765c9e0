using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The OPTIONS panel: OptionsManager and its four tabs ("TabOptions", "TabControls",
/// "TabController", "TabVR"), with one widget of each kind wired as in the Inspector; and the
/// RADIO panel. Every widget reads the settings in OnEnable and writes through a setter.
/// </summary>
public static partial class Scenes
{
    static partial void FillOptionsPanel(MenuManager menu, GameObject panel)
    {
        // The tabs start hidden: OptionsManager.Start shows the first one once the panel is opened,
        // so no widget reads or saves a profile before one is loaded.
        OptionsManager options = panel.AddComponent<OptionsManager>();
        // Order must match OptionsManager.OptionsTabs: the tabs are looked up below by that enum's
        // values as indexes into options.tabs.
        string[] tabNames = { "Options", "Controls", "Controller", "VR" };
        for (int i = 0; i < tabNames.Length; i++)
        {
            // Copied per pass so each tab button changes to its own tab, not the last.
            int tab = i;
            // The tab is "OptionsTab" and its button "TabOptions", with the icon "TabOptionsIcon".
            options.tabs.Add(Child(panel, tabNames[i] + "Tab", false));
            Button tabButton = MakeButton(panel, "Tab" + tabNames[i], tabNames[i], () => options.ChangeTab(tab));
            tabButton.gameObject.AddComponent<MyTabButton>().iconImage = Picture(tabButton.gameObject, "Tab" + tabNames[i] + "Icon");
        }

        GameObject general = options.tabs[(int)OptionsManager.OptionsTabs.OPTIONS];
        // The widgets LanguageWidget informs on a language change; graphics, sound and VR widgets
        // go in, gameplay and controls ones do not.
        List<GameObject> translated = new List<GameObject>();
        FillGraphicsOptions(general, translated);
        FillGameplayOptions(general);
        FillSoundOptions(menu, general, translated);
        LanguageWidget language = Choice(general, "Language", null).gameObject.AddComponent<LanguageWidget>();
        language.objectsToInform = translated;
        language.GetComponent<Dropdown>().onValueChanged.AddListener(value => language.UpdateValue());
        BTN_Save saveLanguage = language.gameObject.AddComponent<BTN_Save>();
        // Player settings, unlike "SaveVR", which saves the VR manager.
        saveLanguage.savePlayerSettings = true;
        // Added after UpdateValue, and UnityEvent calls listeners in the order added, so the new
        // language is applied before the player settings are saved.
        language.GetComponent<Dropdown>().onValueChanged.AddListener(value => saveLanguage.Save());

        FillControlsTab(options.tabs[(int)OptionsManager.OptionsTabs.CONTROLS]);
        Label(options.tabs[(int)OptionsManager.OptionsTabs.CONTROLLER], "ControllerLayout", "HUD_CONTROLS/GAMEPAD");

        FillVRTab(options.tabs[(int)OptionsManager.OptionsTabs.VR], translated);
    }

    /// <summary>"Quality", "Resolution", "Vsync", "FOV" and "Brightness".</summary>
    static void FillGraphicsOptions(GameObject tab, List<GameObject> translated)
    {
        BTN_OptionsQuality quality = Choice(tab, "Quality", null).gameObject.AddComponent<BTN_OptionsQuality>();
        quality.GetComponent<Dropdown>().onValueChanged.AddListener(value => quality.UpdateQuality());
        // Quality is informed of a language change; Resolution is not.
        translated.Add(quality.gameObject);

        BTN_OptionsResolution resolution = Choice(tab, "Resolution", null).gameObject.AddComponent<BTN_OptionsResolution>();
        resolution.GetComponent<Dropdown>().onValueChanged.AddListener(value => resolution.UpdateResolution());

        BTN_OptionsVsync vsync = OptionsToggle(tab, "Vsync", "GUI/OPTIONS_VSYNC").gameObject.AddComponent<BTN_OptionsVsync>();
        vsync.GetComponent<Toggle>().onValueChanged.AddListener(on => vsync.ValueChanged());

        Slider fovSlider = OptionsSlider(tab, "FOV", 50f, 100f, true);
        BTN_OptionsFOV fov = fovSlider.gameObject.AddComponent<BTN_OptionsFOV>();
        fov.text = Label(fovSlider.gameObject, "FOVText");
        fovSlider.onValueChanged.AddListener(value => fov.UpdateValue());

        // Built by hand rather than by FilterSlider, which always makes a fractional slider;
        // brightness steps in whole numbers from -100 to 100.
        Slider brightnessSlider = OptionsSlider(tab, "Brightness", -100f, 100f, true);
        CameraFilterSlider brightness = brightnessSlider.gameObject.AddComponent<CameraFilterSlider>();
        brightness.cameraFilter = CameraFilterSlider.CameraFilter.BRIGHTNESS;
        brightness.text = Label(brightnessSlider.gameObject, "BrightnessText");
        brightnessSlider.onValueChanged.AddListener(value => brightness.UpdateValue());
        translated.Add(brightness.gameObject);
        CameraFilterSlider contrast = FilterSlider(tab, "Contrast", CameraFilterSlider.CameraFilter.CONTRAST, -100f, 100f, translated);
        // Gamma runs from 0.1 to 9.9 in fractional steps; contrast from -100 to 100.
        CameraFilterSlider gamma = FilterSlider(tab, "Gamma", CameraFilterSlider.CameraFilter.GAMMA, 0.1f, 9.9f, translated);
        // The reset gets all three filter sliders, so a further filter slider has to be wired here
        // too.
        BTN_OptionsResetBCG resetBCG = MakeButton(tab, "ResetBCG", "Default", null).gameObject.AddComponent<BTN_OptionsResetBCG>();
        resetBCG.brightnessSlider = brightness;
        resetBCG.contrastSlider = contrast;
        resetBCG.gammaSlider = gamma;
        resetBCG.GetComponent<Button>().onClick.AddListener(resetBCG.ResetBCG);

        BTN_OptionsTextureQuality textureQuality = Choice(tab, "TextureQuality", null).gameObject.AddComponent<BTN_OptionsTextureQuality>();
        textureQuality.GetComponent<Dropdown>().onValueChanged.AddListener(value => textureQuality.UpdateQuality());
        BTN_OptionsWaterQuality waterQuality = Choice(tab, "WaterQuality", null).gameObject.AddComponent<BTN_OptionsWaterQuality>();
        waterQuality.GetComponent<Dropdown>().onValueChanged.AddListener(value => waterQuality.UpdateQuality());
        BTN_OptionsWaterReflections reflections = Choice(tab, "WaterReflections", null).gameObject.AddComponent<BTN_OptionsWaterReflections>();
        reflections.GetComponent<Dropdown>().onValueChanged.AddListener(value => reflections.UpdateQuality());
        translated.AddRange(new[] { textureQuality.gameObject, waterQuality.gameObject, reflections.gameObject });

        BTN_OptionsWaterRipples ripples = OptionsToggle(tab, "WaterRipples", "GUI/OPTIONS_WATER_RIPPLES").gameObject.AddComponent<BTN_OptionsWaterRipples>();
        ripples.GetComponent<Toggle>().onValueChanged.AddListener(on => ripples.ValueChanged());
        BTN_OptionsFullscreen fullscreen = OptionsToggle(tab, "Fullscreen", "GUI/OPTIONS_FULLSCREEN").gameObject.AddComponent<BTN_OptionsFullscreen>();
        fullscreen.GetComponent<Toggle>().onValueChanged.AddListener(on => fullscreen.ValueChanged());
        BTN_OptionsBorderless borderless = MakeButton(tab, "Borderless", "GUI/OPTIONS_BORDERLESS", null).gameObject.AddComponent<BTN_OptionsBorderless>();
        borderless.GetComponent<Button>().onClick.AddListener(borderless.OnClick);
        BTN_OptionsAO ao = OptionsToggle(tab, "AO", "GUI/OPTIONS_AO").gameObject.AddComponent<BTN_OptionsAO>();
        ao.GetComponent<Toggle>().onValueChanged.AddListener(on => ao.ValueChanged());
        BTN_OptionsMotionBlur motionBlur = OptionsToggle(tab, "MotionBlur", "GUI/OPTIONS_MOTION_BLUR").gameObject.AddComponent<BTN_OptionsMotionBlur>();
        motionBlur.GetComponent<Toggle>().onValueChanged.AddListener(on => motionBlur.ValueChanged());
        BTN_OptionsUnderwaterDistortion distortion = OptionsToggle(tab, "UnderwaterDistortion", "GUI/OPTIONS_UNDERWATER_DISTORTION").gameObject.AddComponent<BTN_OptionsUnderwaterDistortion>();
        distortion.GetComponent<Toggle>().onValueChanged.AddListener(on => distortion.ValueChanged());

        // Blur runs continuously from 0 to 1; UnderwaterBlur below likewise, but stays out of
        // translated.
        Slider blurSlider = OptionsSlider(tab, "Blur", 0f, 1f, false);
        BTN_OptionsBlur blur = blurSlider.gameObject.AddComponent<BTN_OptionsBlur>();
        blur.text = Label(blurSlider.gameObject, "BlurText");
        blurSlider.onValueChanged.AddListener(value => blur.UpdateValue());
        translated.Add(blur.gameObject);
        Slider underwaterBlurSlider = OptionsSlider(tab, "UnderwaterBlur", 0f, 1f, false);
        BTN_OptionsUnderwaterBlur underwaterBlur = underwaterBlurSlider.gameObject.AddComponent<BTN_OptionsUnderwaterBlur>();
        underwaterBlur.text = Label(underwaterBlurSlider.gameObject, "UnderwaterBlurText", "GUI/OPTIONS_UNDERWATER_BLUR");
        underwaterBlurSlider.onValueChanged.AddListener(value => underwaterBlur.UpdateValue());
    }

    /// <summary>
    /// A fractional filter slider with a label "&lt;name&gt;Text", listed in translated; brightness
    /// alone is built apart.
    /// </summary>
    static CameraFilterSlider FilterSlider(GameObject tab, string name, CameraFilterSlider.CameraFilter filter, float min, float max, List<GameObject> translated)
    {
        Slider slider = OptionsSlider(tab, name, min, max, false);
        CameraFilterSlider widget = slider.gameObject.AddComponent<CameraFilterSlider>();
        widget.cameraFilter = filter;
        widget.text = Label(slider.gameObject, name + "Text");
        slider.onValueChanged.AddListener(value => widget.UpdateValue());
        translated.Add(widget.gameObject);
        return widget;
    }

    /// <summary>"BaitIndicator" and "Sensitivity" (ten times the mouse sensitivity).</summary>
    static void FillGameplayOptions(GameObject tab)
    {
        BTN_OptionsBaitIndicator baitIndicator = OptionsToggle(tab, "BaitIndicator", "GUI/OPTIONS_BAIT_INDICATOR").gameObject.AddComponent<BTN_OptionsBaitIndicator>();
        baitIndicator.GetComponent<Toggle>().onValueChanged.AddListener(on => baitIndicator.ValueChanged());

        Slider sensitivitySlider = OptionsSlider(tab, "Sensitivity", 1f, 20f, false);
        Label(sensitivitySlider.gameObject, "SensitivityText", "GUI/OPTIONS_SENSITIVITY");
        BTN_OptionsSensitivity sensitivity = sensitivitySlider.gameObject.AddComponent<BTN_OptionsSensitivity>();
        sensitivitySlider.onValueChanged.AddListener(value => sensitivity.UpdateValue());

        BTN_OptionsHookPrompt hookPrompt = OptionsToggle(tab, "HookPrompt", "GUI/OPTIONS_HOOK_PROMPT").gameObject.AddComponent<BTN_OptionsHookPrompt>();
        hookPrompt.GetComponent<Toggle>().onValueChanged.AddListener(on => hookPrompt.ValueChanged());
        BTN_OptionsFloatWindow floatWindow = OptionsToggle(tab, "FloatWindow", "GUI/OPTIONS_FLOAT_WINDOW").gameObject.AddComponent<BTN_OptionsFloatWindow>();
        floatWindow.GetComponent<Toggle>().onValueChanged.AddListener(on => floatWindow.ValueChanged());
        // Whole steps from -2 to 4, seven in all.
        Slider floatSizeSlider = OptionsSlider(tab, "FloatSize", -2f, 4f, true);
        BTN_OptionsFloatSize floatSize = floatSizeSlider.gameObject.AddComponent<BTN_OptionsFloatSize>();
        floatSize.text = Label(floatSizeSlider.gameObject, "FloatSizeText");
        floatSizeSlider.onValueChanged.AddListener(value => floatSize.UpdateValue());
        // One toggle per tension widget type, named after the enum value, e.g.
        // "TensionBarGAUGE_BOTTOM"; all share one caption term.
        foreach (HUDFishing.TensionWidgetType type in new[] { HUDFishing.TensionWidgetType.STRAIGHT_BOTTOM, HUDFishing.TensionWidgetType.GAUGE_BOTTOM, HUDFishing.TensionWidgetType.GAUGE_BOTTOM_SHORT })
        {
            BTN_OptionsTensionBar tensionBar = OptionsToggle(tab, "TensionBar" + type, "GUI/OPTIONS_TENSION_BAR").gameObject.AddComponent<BTN_OptionsTensionBar>();
            tensionBar.tensionWidgetType = type;
            tensionBar.GetComponent<Toggle>().onValueChanged.AddListener(on => tensionBar.ValueChanged());
        }
        BTN_OptionsManualFishingNet fishingNet = OptionsToggle(tab, "AutoFishingNet", "GUI/OPTIONS_AUTO_FISHING_NET").gameObject.AddComponent<BTN_OptionsManualFishingNet>();
        fishingNet.GetComponent<Toggle>().onValueChanged.AddListener(on => fishingNet.ValueChanged());
        BTN_OptionsUnits units = OptionsToggle(tab, "ImperialUnits", "GUI/OPTIONS_IMPERIAL_UNITS").gameObject.AddComponent<BTN_OptionsUnits>();
        units.GetComponent<Toggle>().onValueChanged.AddListener(on => units.ValueChanged());
        BTN_OptionsHeadBob headBob = OptionsToggle(tab, "HeadBob", "GUI/OPTIONS_HEAD_BOB").gameObject.AddComponent<BTN_OptionsHeadBob>();
        headBob.GetComponent<Toggle>().onValueChanged.AddListener(on => headBob.ValueChanged());
        BTN_OptionsInvertY invertY = OptionsToggle(tab, "InvertY", "GUI/OPTIONS_INVERT_Y").gameObject.AddComponent<BTN_OptionsInvertY>();
        invertY.GetComponent<Toggle>().onValueChanged.AddListener(on => invertY.ValueChanged());
        BTN_OptionsGamepadVibration vibration = OptionsToggle(tab, "GamepadVibration", "GUI/OPTIONS_GAMEPAD_VIBRATION").gameObject.AddComponent<BTN_OptionsGamepadVibration>();
        vibration.GetComponent<Toggle>().onValueChanged.AddListener(on => vibration.ValueChanged());
        BTN_OptionsMultiplayerAvatars avatars = OptionsToggle(tab, "MultiplayerAvatars", "GUI/OPTIONS_MULTIPLAYER_AVATARS").gameObject.AddComponent<BTN_OptionsMultiplayerAvatars>();
        avatars.GetComponent<Toggle>().onValueChanged.AddListener(on => avatars.ValueChanged());
        BTN_OptionsBeta beta = OptionsToggle(tab, "Beta", "GUI/OPTIONS_BETA").gameObject.AddComponent<BTN_OptionsBeta>();
        beta.GetComponent<Toggle>().onValueChanged.AddListener(on => beta.ValueChanged());
    }

    /// <summary>The "Music", "Sounds" and "Ambient" volumes in percent, and "Radio" (the RADIO panel).</summary>
    static void FillSoundOptions(MenuManager menu, GameObject tab, List<GameObject> translated)
    {
        // Parallel with categories: same length and order, so "Sounds" drives SFX.
        string[] names = { "Music", "Sounds", "Ambient" };
        SoundSettings.SoundCategory[] categories = { SoundSettings.SoundCategory.MUSIC, SoundSettings.SoundCategory.SFX, SoundSettings.SoundCategory.AMBIENT };
        for (int i = 0; i < names.Length; i++)
        {
            // Whole percent, 0 to 100.
            Slider slider = OptionsSlider(tab, names[i], 0f, 100f, true);
            SoundWidget widget = slider.gameObject.AddComponent<SoundWidget>();
            widget.soundCategory = categories[i];
            widget.text = Label(slider.gameObject, names[i] + "Text");
            slider.onValueChanged.AddListener(value => widget.UpdateValue());
            translated.Add(widget.gameObject);
        }
        MakeButton(tab, "Radio", "Radio", () => menu.ChangeState("RADIO"));
    }

    /// <summary>
    /// ControlsManager with one rebindable row ("ThrowFar": click, then press a key), its
    /// "PressKeyWindow" countdown and "ResetControls".
    /// </summary>
    static void FillControlsTab(GameObject tab)
    {
        ControlsManager controls = tab.AddComponent<ControlsManager>();
        controls.pressParent = Child(tab, "PressKeyWindow");
        controls.pressText = Label(controls.pressParent, "PressKeyText");

        GameObject row = Child(tab, "ThrowFarRow");
        ControlsButton throwFar = row.AddComponent<ControlsButton>();
        throwFar.header = Label(row, "ThrowFarHeader", "HUD_CONTROLS/THROW_FAR");
        // Empty caption; buttonText is the button's first Text child, inactive ones included.
        throwFar.button = MakeButton(row, "ThrowFar", string.Empty, throwFar.ButtonClicked);
        throwFar.buttonText = throwFar.button.GetComponentInChildren<Text>(true);
        throwFar.actionName = "THROW_FAR";
        // Only the positive half of the THROW_FAR axis is rebound.
        throwFar.actionRange = Rewired.AxisRange.Positive;

        MakeButton(tab, "ResetControls", "Default", controls.ResetToDefault);

    }

    /// <summary>
    /// The VR tab, one widget of each kind; with no headset they still set their values, and
    /// "SaveVR" saves them (leaving OPTIONS saves VR settings only with a headset).
    /// </summary>
    static void FillVRTab(GameObject tab, List<GameObject> translated)
    {
        // Order must match VRStylesDropdown.StyleType, since each index is cast to it.
        string[] styleNames = { "VRUIInputStyle", "VRWalkStyle", "VRRotateStyle", "VRTeleportStyle", "VRHUDRotateStyle" };
        for (int i = 0; i < styleNames.Length; i++)
        {
            VRStylesDropdown style = Choice(tab, styleNames[i], null).gameObject.AddComponent<VRStylesDropdown>();
            style.styleType = (VRStylesDropdown.StyleType)i;
            style.GetComponent<Dropdown>().onValueChanged.AddListener(value => style.UpdateSetting());
            style.gameObject.AddComponent<FixVRDropdown>();
            translated.Add(style.gameObject);
        }
        VRAntialiasingDropdown antialiasing = Choice(tab, "VRAntialiasing", null).gameObject.AddComponent<VRAntialiasingDropdown>();
        antialiasing.GetComponent<Dropdown>().onValueChanged.AddListener(value => antialiasing.UpdateQuality());
        VRShadowsDropdown shadows = Choice(tab, "VRShadows", null).gameObject.AddComponent<VRShadowsDropdown>();
        shadows.GetComponent<Dropdown>().onValueChanged.AddListener(value => shadows.UpdateQuality());
        VRChangeSDKDropdown sdk = Choice(tab, "VRSDK", null).gameObject.AddComponent<VRChangeSDKDropdown>();
        sdk.GetComponent<Dropdown>().onValueChanged.AddListener(value => sdk.UpdateSetting());
        translated.AddRange(new[] { antialiasing.gameObject, shadows.gameObject, sdk.gameObject });

        // Camera height from 1 to 2.2, fractional; eye resolution 50 to 200 and step rotation 15
        // to 90 in whole steps.
        VRCameraHeightSlider height = VRSlider<VRCameraHeightSlider>(tab, "VRCameraHeight", 1f, 2.2f, false, translated);
        height.text = Label(height.gameObject, "VRCameraHeightText");
        height.GetComponent<Slider>().onValueChanged.AddListener(value => height.UpdateValue());
        VREyeResolutionSlider eyeResolution = VRSlider<VREyeResolutionSlider>(tab, "VREyeResolution", 50f, 200f, true, translated);
        eyeResolution.text = Label(eyeResolution.gameObject, "VREyeResolutionText");
        eyeResolution.GetComponent<Slider>().onValueChanged.AddListener(value => eyeResolution.UpdateValue());
        VRStepRotationSlider stepRotation = VRSlider<VRStepRotationSlider>(tab, "VRStepRotation", 15f, 90f, true, translated);
        stepRotation.text = Label(stepRotation.gameObject, "VRStepRotationText");
        stepRotation.GetComponent<Slider>().onValueChanged.AddListener(value => stepRotation.UpdateValue());
        // Menu size first, then HUD size, both 0.5 to 1.5; the label is named after the slider,
        // e.g. "VRMenuSizeText".
        foreach (bool hud in new[] { false, true })
        {
            VRMenuSizeSlider size = VRSlider<VRMenuSizeSlider>(tab, hud ? "VRHUDSize" : "VRMenuSize", 0.5f, 1.5f, false, translated);
            size.hudSize = hud;
            size.text = Label(size.gameObject, size.gameObject.name + "Text");
            size.GetComponent<Slider>().onValueChanged.AddListener(value => size.UpdateValue());
        }
        // Reel speed with and without a fish, 0.5 to 2 each.
        foreach (bool noFish in new[] { false, true })
        {
            VRReelSpeedSlider reelSpeed = VRSlider<VRReelSpeedSlider>(tab, noFish ? "VRReelSpeedNoFish" : "VRReelSpeed", 0.5f, 2f, false, translated);
            reelSpeed.noFish = noFish;
            reelSpeed.text = Label(reelSpeed.gameObject, reelSpeed.gameObject.name + "Text");
            reelSpeed.GetComponent<Slider>().onValueChanged.AddListener(value => reelSpeed.UpdateValue());
        }

        foreach (bool left in new[] { true, false })
        {
            VRChooseHand hand = OptionsToggle(tab, left ? "VRLeftHand" : "VRRightHand", left ? "VR_OPTIONS/LEFT_HAND" : "VR_OPTIONS/RIGHT_HAND").gameObject.AddComponent<VRChooseHand>();
            hand.leftHand = left;
            hand.GetComponent<Toggle>().onValueChanged.AddListener(on => hand.ValueChanged());
        }
        VRControllersToggle controllers = OptionsToggle(tab, "VRControllers", "VR_OPTIONS/SHOW_CONTROLLERS").gameObject.AddComponent<VRControllersToggle>();
        controllers.GetComponent<Toggle>().onValueChanged.AddListener(on => controllers.ValueChanged());
        VRCurvedUIToggle curvedUI = OptionsToggle(tab, "VRCurvedUI", "VR_OPTIONS/CURVED_UI").gameObject.AddComponent<VRCurvedUIToggle>();
        curvedUI.GetComponent<Toggle>().onValueChanged.AddListener(on => curvedUI.ValueChanged());
        VRPlayerFollowCameraToggle followCamera = OptionsToggle(tab, "VRPlayerFollowCamera", "VR_OPTIONS/PLAYER_FOLLOW_CAMERA").gameObject.AddComponent<VRPlayerFollowCameraToggle>();
        followCamera.GetComponent<Toggle>().onValueChanged.AddListener(on => followCamera.ValueChanged());
        VRShowFPSCounter fpsCounter = OptionsToggle(tab, "VRShowFPS", "VR_OPTIONS/SHOW_FPS").gameObject.AddComponent<VRShowFPSCounter>();
        fpsCounter.GetComponent<Toggle>().onValueChanged.AddListener(on => fpsCounter.ValueChanged());
        // Every GameplayStyles value from 0 through REELING_GRIP gets a toggle, named like
        // "VRREELING_GRIP" with the term "VR_OPTIONS/REELING_GRIP"; values must be contiguous from
        // 0, and any after REELING_GRIP get none.
        for (int i = 0; i <= (int)VRGameplayStylesToggle.GameplayStyles.REELING_GRIP; i++)
        {
            VRGameplayStylesToggle.GameplayStyles style = (VRGameplayStylesToggle.GameplayStyles)i;
            VRGameplayStylesToggle toggle = OptionsToggle(tab, "VR" + style, "VR_OPTIONS/" + style).gameObject.AddComponent<VRGameplayStylesToggle>();
            toggle.gameplayStyles = style;
            toggle.GetComponent<Toggle>().onValueChanged.AddListener(on => toggle.ValueChanged());
        }

        // One recenter button for each path: "VRRecenter" with ovrRecenter false, "VROvrRecenter"
        // with it true.
        foreach (bool ovr in new[] { false, true })
        {
            VRRecenterButton recenter = MakeButton(tab, ovr ? "VROvrRecenter" : "VRRecenter", "VR_OPTIONS/RECENTER", null).gameObject.AddComponent<VRRecenterButton>();
            recenter.ovrRecenter = ovr;
            recenter.GetComponent<Button>().onClick.AddListener(recenter.VRRecenter);
        }
        BTN_Save save = MakeButton(tab, "SaveVR", "Save", null).gameObject.AddComponent<BTN_Save>();
        save.saveVRManager = true;
        save.GetComponent<Button>().onClick.AddListener(save.Save);

        // A small hint that a headset's menu drops.
        Label(tab, "VRSmallHint", "VR_OPTIONS/HINT").gameObject.AddComponent<DestroyInVR>();
    }

    /// <summary>
    /// Puts T on a new slider and lists it in translated; the caller adds the label and listener.
    /// </summary>
    static T VRSlider<T>(GameObject tab, string name, float min, float max, bool wholeNumbers, List<GameObject> translated) where T : Component
    {
        T widget = OptionsSlider(tab, name, min, max, wholeNumbers).gameObject.AddComponent<T>();
        translated.Add(widget.gameObject);
        return widget;
    }

    /// <summary>The radio on and off ("RadioOn", "RadioOff") and one button a station ("Station1" ...).</summary>
    static partial void FillRadioPanel(MenuManager menu, GameObject panel)
    {
        // On and off look up RadioManager.Instance at click time, not now.
        MakeButton(panel, "RadioOn", "On", () => RadioManager.Instance.TurnOn(true));
        MakeButton(panel, "RadioOff", "Off", () => RadioManager.Instance.TurnOn(false));
        // includeInactive finds managers on inactive objects too; with none, only On and Off are
        // built.
        RadioManager[] radios = Object.FindObjectsOfType<RadioManager>(true);
        if (radios.Length == 0)
            return;
        // Stations are read once, from the first manager found; stations added later get no
        // button.
        for (int i = 0; i < radios[0].stations.Count; i++)
        {
            // Copied per pass, so each button sets its own station; the name is also the caption.
            string station = radios[0].stations[i].Name;
            MakeButton(panel, "Station" + (i + 1), station, () => RadioManager.Instance.SetStation(station));
        }
    }

    /// <summary>
    /// A child named name, with an Image and a label "&lt;name&gt;Label" showing caption; the
    /// Toggle is added last and returned.
    /// </summary>
    static Toggle OptionsToggle(GameObject parent, string name, string caption)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<Image>();
        Label(go, name + "Label", caption);
        return go.AddComponent<Toggle>();
    }

    /// <summary>
    /// A bare slider on an Image; the caller adds labels and listeners after it returns.
    /// </summary>
    static Slider OptionsSlider(GameObject parent, string name, float min, float max, bool wholeNumbers)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<Image>();
        Slider slider = go.AddComponent<Slider>();
        slider.minValue = min;
        slider.maxValue = max;
        // With whole numbers the value snaps to integers: Players gives 1, 2 ... 8.
        slider.wholeNumbers = wholeNumbers;
        return slider;
    }
}
