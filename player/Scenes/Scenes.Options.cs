using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The OPTIONS panel (J28-J33): OptionsManager and its four tabs ("TabOptions", "TabControls",
/// "TabController", "TabVR"), with one widget of each kind wired as in the Inspector; and the
/// RADIO panel (J30). Every widget reads the settings in OnEnable and writes through a setter.
/// </summary>
public static partial class Scenes
{
    static partial void FillOptionsPanel(MenuManager menu, GameObject panel)
    {
        // The tabs start hidden: OptionsManager.Start shows the first one once the panel is opened,
        // so no widget reads or saves a profile before one is loaded.
        OptionsManager options = panel.AddComponent<OptionsManager>();
        string[] tabNames = { "Options", "Controls", "Controller", "VR" };
        for (int i = 0; i < tabNames.Length; i++)
        {
            int tab = i;
            options.tabs.Add(Child(panel, tabNames[i] + "Tab", false));
            MakeButton(panel, "Tab" + tabNames[i], tabNames[i], () => options.ChangeTab(tab));
        }

        GameObject general = options.tabs[(int)OptionsManager.OptionsTabs.OPTIONS];
        List<GameObject> translated = new List<GameObject>();
        FillGraphicsOptions(general, translated);
        FillGameplayOptions(general);
        FillSoundOptions(menu, general, translated);
        LanguageWidget language = Choice(general, "Language", null).gameObject.AddComponent<LanguageWidget>();
        language.objectsToInform = translated;
        language.GetComponent<Dropdown>().onValueChanged.AddListener(value => language.UpdateValue());

        FillControlsTab(options.tabs[(int)OptionsManager.OptionsTabs.CONTROLS]);
        Label(options.tabs[(int)OptionsManager.OptionsTabs.CONTROLLER], "ControllerLayout", "HUD_CONTROLS/GAMEPAD");

        VRStylesDropdown rotateStyle = Choice(options.tabs[(int)OptionsManager.OptionsTabs.VR], "VRRotateStyle", null).gameObject.AddComponent<VRStylesDropdown>();
        rotateStyle.styleType = VRStylesDropdown.StyleType.ROTATE;
        rotateStyle.GetComponent<Dropdown>().onValueChanged.AddListener(value => rotateStyle.UpdateSetting());
    }

    /// <summary>J28: "Quality", "Resolution", "Vsync", "FOV" and "Brightness".</summary>
    static void FillGraphicsOptions(GameObject tab, List<GameObject> translated)
    {
        BTN_OptionsQuality quality = Choice(tab, "Quality", null).gameObject.AddComponent<BTN_OptionsQuality>();
        quality.GetComponent<Dropdown>().onValueChanged.AddListener(value => quality.UpdateQuality());
        translated.Add(quality.gameObject);

        BTN_OptionsResolution resolution = Choice(tab, "Resolution", null).gameObject.AddComponent<BTN_OptionsResolution>();
        resolution.GetComponent<Dropdown>().onValueChanged.AddListener(value => resolution.UpdateResolution());

        BTN_OptionsVsync vsync = OptionsToggle(tab, "Vsync", "GUI/OPTIONS_VSYNC").gameObject.AddComponent<BTN_OptionsVsync>();
        vsync.GetComponent<Toggle>().onValueChanged.AddListener(on => vsync.ValueChanged());

        Slider fovSlider = OptionsSlider(tab, "FOV", 50f, 100f, true);
        BTN_OptionsFOV fov = fovSlider.gameObject.AddComponent<BTN_OptionsFOV>();
        fov.text = Label(fovSlider.gameObject, "FOVText");
        fovSlider.onValueChanged.AddListener(value => fov.UpdateValue());

        Slider brightnessSlider = OptionsSlider(tab, "Brightness", -100f, 100f, true);
        CameraFilterSlider brightness = brightnessSlider.gameObject.AddComponent<CameraFilterSlider>();
        brightness.cameraFilter = CameraFilterSlider.CameraFilter.BRIGHTNESS;
        brightness.text = Label(brightnessSlider.gameObject, "BrightnessText");
        brightnessSlider.onValueChanged.AddListener(value => brightness.UpdateValue());
        translated.Add(brightness.gameObject);
    }

    /// <summary>J29: "BaitIndicator" and "Sensitivity" (ten times the mouse sensitivity).</summary>
    static void FillGameplayOptions(GameObject tab)
    {
        BTN_OptionsBaitIndicator baitIndicator = OptionsToggle(tab, "BaitIndicator", "GUI/OPTIONS_BAIT_INDICATOR").gameObject.AddComponent<BTN_OptionsBaitIndicator>();
        baitIndicator.GetComponent<Toggle>().onValueChanged.AddListener(on => baitIndicator.ValueChanged());

        Slider sensitivitySlider = OptionsSlider(tab, "Sensitivity", 1f, 20f, false);
        Label(sensitivitySlider.gameObject, "SensitivityText", "GUI/OPTIONS_SENSITIVITY");
        BTN_OptionsSensitivity sensitivity = sensitivitySlider.gameObject.AddComponent<BTN_OptionsSensitivity>();
        sensitivitySlider.onValueChanged.AddListener(value => sensitivity.UpdateValue());
    }

    /// <summary>J30: the "Music", "Sounds" and "Ambient" volumes in percent, and "Radio" (the RADIO panel).</summary>
    static void FillSoundOptions(MenuManager menu, GameObject tab, List<GameObject> translated)
    {
        string[] names = { "Music", "Sounds", "Ambient" };
        SoundSettings.SoundCategory[] categories = { SoundSettings.SoundCategory.MUSIC, SoundSettings.SoundCategory.SFX, SoundSettings.SoundCategory.AMBIENT };
        for (int i = 0; i < names.Length; i++)
        {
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
    /// J32: ControlsManager with one rebindable row ("ThrowFar": click, then press a key), its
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
        throwFar.button = MakeButton(row, "ThrowFar", string.Empty, throwFar.ButtonClicked);
        throwFar.buttonText = throwFar.button.GetComponentInChildren<Text>(true);
        throwFar.actionName = "THROW_FAR";
        throwFar.actionRange = Rewired.AxisRange.Positive;

        MakeButton(tab, "ResetControls", "Default", controls.ResetToDefault);

    }

    /// <summary>J30: the radio on and off ("RadioOn", "RadioOff") and one button a station ("Station1" ...).</summary>
    static partial void FillRadioPanel(MenuManager menu, GameObject panel)
    {
        MakeButton(panel, "RadioOn", "On", () => RadioManager.Instance.TurnOn(true));
        MakeButton(panel, "RadioOff", "Off", () => RadioManager.Instance.TurnOn(false));
        RadioManager[] radios = Object.FindObjectsOfType<RadioManager>(true);
        if (radios.Length == 0)
            return;
        for (int i = 0; i < radios[0].stations.Count; i++)
        {
            string station = radios[0].stations[i].Name;
            MakeButton(panel, "Station" + (i + 1), station, () => RadioManager.Instance.SetStation(station));
        }
    }

    static Toggle OptionsToggle(GameObject parent, string name, string caption)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<Image>();
        Label(go, name + "Label", caption);
        return go.AddComponent<Toggle>();
    }

    static Slider OptionsSlider(GameObject parent, string name, float min, float max, bool wholeNumbers)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<Image>();
        Slider slider = go.AddComponent<Slider>();
        slider.minValue = min;
        slider.maxValue = max;
        slider.wholeNumbers = wholeNumbers;
        return slider;
    }
}
