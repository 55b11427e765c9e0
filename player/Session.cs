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

        try
        {
            if (!Perform(words))
                return false;
        }
        catch (FormatException e)
        {
            output.WriteLine("cannot read \"" + line.Trim() + "\": " + e.Message);
        }
        return !IsOver;
    }

    /// <summary>Carries out a command's words; false once the player quits. A word that cannot be
    /// read throws a FormatException before anything is done.</summary>
    bool Perform(string[] words)
    {
        switch (words[0])
        {
            case "key":
                KeyCode[] keys = Word(words, 1).Split('+').Select(Key).ToArray();
                if (words.Length > 2)
                {
                    float seconds = Number(words[2]);
                    foreach (KeyCode key in keys)
                        EngineHost.HoldKey(key, seconds);
                    Wait(seconds + FrameStep);
                }
                else
                {
                    foreach (KeyCode key in keys)
                        EngineHost.PressKey(key);
                    EngineHost.Frame();
                }
                break;
            case "hold":
                float held = Number(Word(words, 2));
                Rewired.ReInput.Hold(words[1], held);
                Wait(held + FrameStep);
                break;
            case "press":
                Rewired.ReInput.Press(Word(words, 1));
                EngineHost.Frame();
                break;
            case "axis":
                // The name is every word but the last: a Rewired action or a Unity axis ("Mouse X").
                string axis = string.Join(" ", words.Skip(1).Take(words.Length - 2));
                float value = Number(Word(words, Math.Max(2, words.Length - 1)));
                Rewired.ReInput.SetAxis(axis, value);
                EngineHost.SetAxis(axis, value);
                break;
            case "click":
                // A last word that is a whole number picks the Nth active object of that name.
                int nth;
                string name = string.Join(" ", words.Skip(1));
                if (words.Length > 2 && int.TryParse(words[words.Length - 1], NumberStyles.None, CultureInfo.InvariantCulture, out nth))
                    name = string.Join(" ", words.Skip(1).Take(words.Length - 2));
                else
                    nth = 1;
                AsEventSystem(() => Click(name, nth));
                EngineHost.Frame();
                break;
            case "value":
                string widget = Word(words, 1);
                AsEventSystem(() => SetValue(widget, string.Join(" ", words.Skip(2))));
                EngineHost.Frame();
                break;
            case "wait":
                Wait(Number(Word(words, 1)));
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
        return true;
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
        // Where the picture is taken from and which way it looks.
        Camera camera = Camera.main;
        string view = camera ? "\ncamera at " + camera.transform.position + " looking " + camera.transform.forward : "";
        // The object the keyboard's selection is on (the menu's arrows and Return).
        GameObject selected = UnityEngine.EventSystems.EventSystem.current ? UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject : null;
        view += selected && selected.activeInHierarchy ? "\nselected: " + selected.name : "";
        return "[" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "]" + view + "\n" + string.Join("\n", texts);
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

    static T FindActive<T>(string name, int nth = 1) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.gameObject.name == name && c.gameObject.activeInHierarchy).ElementAtOrDefault(nth - 1);
    }

    /// <summary>Clicks the Button or Toggle on the Nth active GameObject of that name, as the EventSystem would.</summary>
    public void Click(string name, int nth = 1)
    {
        Button button = FindActive<Button>(name, nth);
        if (button != null && button.IsInteractable())
        {
            button.onClick.Invoke();
            return;
        }
        Toggle toggle = FindActive<Toggle>(name, nth);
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

    static string Word(string[] words, int index)
    {
        if (index >= words.Length)
            throw new FormatException("a word is missing");
        return words[index];
    }

    static float Number(string text)
    {
        float number;
        if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            throw new FormatException("not a number: " + text);
        return number;
    }

    static KeyCode Key(string name)
    {
        KeyCode key;
        if (!Enum.TryParse(name, true, out key) || !Enum.IsDefined(typeof(KeyCode), key))
            throw new FormatException("not a key: " + name);
        return key;
    }
}
