using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One run of the game: the engine stand-in's frame loop driven by input commands, as a player
/// would give them.
/// </summary>
public class Session
{
    public const float FrameStep = 1f / 60f;

    TextWriter output;

    public Session(string dataDir, TextWriter output)
    {
        this.output = output;
        Directory.CreateDirectory(dataDir);
        EngineHost.ResetAll();
        Rewired.ReInput.ResetInput();
        EngineHost.PersistentDataPath = dataDir;
        EngineHost.SceneBuilder = Scenes.Build;
        UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.FirstScene);
    }

    public bool IsOver
    {
        get { return EngineHost.QuitRequested; }
    }

    public void Run(TextReader input)
    {
        string line;
        while (!IsOver && (line = input.ReadLine()) != null)
        {
            if (!Execute(line))
                break;
        }
        EngineHost.Quit();
    }

    /// <summary>Carries out one command; false once the player quits.</summary>
    public bool Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return true;

        string rest = words.Length > 1 ? string.Join(" ", words.Skip(1)) : "";
        switch (words[0])
        {
            case "key":
                EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                EngineHost.Frame();
                break;
            case "hold":
                Rewired.ReInput.Hold(words[1], Number(words[2]));
                Wait(Number(words[2]) + FrameStep);
                break;
            case "press":
                Rewired.ReInput.Press(words[1]);
                EngineHost.Frame();
                break;
            case "axis":
                Rewired.ReInput.SetAxis(words[1], Number(words[2]));
                break;
            case "click":
                AsEventSystem(() => Click(rest));
                EngineHost.Frame();
                break;
            case "value":
                AsEventSystem(() => SetValue(words[1], string.Join(" ", words.Skip(2))));
                EngineHost.Frame();
                break;
            case "wait":
                Wait(Number(words[1]));
                break;
            case "screen":
                output.WriteLine(ScreenText());
                break;
            case "quit":
                return false;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
        return !IsOver;
    }

    public void Wait(float seconds)
    {
        int frames = Mathf.CeilToInt(seconds / FrameStep - 0.001f);
        for (int i = 0; i < frames && !IsOver; i++)
            EngineHost.Frame();
    }

    /// <summary>The text of every active UI Text, in hierarchy order: the stand-in screen.</summary>
    public string ScreenText()
    {
        IEnumerable<string> texts = UnityEngine.Object.FindObjectsOfType<Text>()
            .Where(t => t.isActiveAndEnabled && !string.IsNullOrEmpty(t.text))
            .Select(t => t.gameObject.name + ": " + t.text);
        return "[" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "]\n" + string.Join("\n", texts);
    }

    /// <summary>Like Unity's EventSystem, a handler's exception is logged and the frame goes on.</summary>
    static void AsEventSystem(Action handler)
    {
        EngineHost.RunPendingStarts();
        try
        {
            handler();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    static T FindActive<T>(string name) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.name == name && c.gameObject.activeInHierarchy);
    }

    /// <summary>Clicks the Button or Toggle on the active GameObject of that name, as the EventSystem would.</summary>
    public void Click(string name)
    {
        Button button = FindActive<Button>(name);
        if (button != null && button.IsInteractable())
        {
            button.onClick.Invoke();
            return;
        }
        Toggle toggle = FindActive<Toggle>(name);
        if (toggle != null && toggle.IsInteractable())
        {
            toggle.isOn = !toggle.isOn;
            return;
        }
        output.WriteLine("nothing to click: " + name);
    }

    /// <summary>Sets a Slider, Dropdown, InputField or Toggle as a user would.</summary>
    public void SetValue(string name, string value)
    {
        Slider slider = FindActive<Slider>(name);
        if (slider != null)
        {
            slider.value = Number(value);
            return;
        }
        Dropdown dropdown = FindActive<Dropdown>(name);
        if (dropdown != null)
        {
            dropdown.value = int.Parse(value, CultureInfo.InvariantCulture);
            return;
        }
        InputField inputField = FindActive<InputField>(name);
        if (inputField != null)
        {
            inputField.text = value;
            inputField.onEndEdit.Invoke(value);
            return;
        }
        Toggle toggle = FindActive<Toggle>(name);
        if (toggle != null)
        {
            toggle.isOn = bool.Parse(value);
            return;
        }
        output.WriteLine("nothing to set: " + name);
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
