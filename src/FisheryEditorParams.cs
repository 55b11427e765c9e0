/*
 * Exposes the fishery's name, average temperature, average pressure and ice-fishing flag as
 * getters and setters over UI controls. The temperature and pressure getters cast the slider value
 * to int, dropping any fraction, so 21.7 becomes 21.
 */
using UnityEngine;
using UnityEngine.UI;
using LE_LevelEditor.Logic.GameGUI;

public class FisheryEditorParams : MonoBehaviour
{
    public InputField nameInputField;
    public Slider temperatureSlider;
    public Text temperatureText;
    public Slider pressureSlider;
    public Text pressureText;
    public Toggle isIceToggle;

    public void Awake()
    {
    }

    public string GetFisheryName()
    {
        return nameInputField.text;
    }

    public void SetFisheryName(string newName)
    {
        nameInputField.text = newName;
    }

    public int GetAverageTemperature()
    {
        return (int)temperatureSlider.value;
    }

    public void SetAverageTemperature(int newTemperature)
    {
        temperatureSlider.value = newTemperature;
    }

    /// <summary>
    /// Rebuilds the label from the slider. The setters do not call it, so it has to be invoked
    /// after the value changes.
    /// </summary>
    public void UpdateTemperatureText()
    {
        temperatureText.text = "Temperature: " + temperatureSlider.value;
    }

    public int GetAveragePressure()
    {
        return (int)pressureSlider.value;
    }

    public void SetAveragePressure(int newPressure)
    {
        pressureSlider.value = newPressure;
    }

    public void UpdatePressureText()
    {
        pressureText.text = "Pressure: "+ pressureSlider.value;
    }

    public bool GetIsIceFishing()
    {
        return isIceToggle.isOn;
    }

    public void SetIsIceFishing(bool newIceFishing)
    {
        isIceToggle.isOn = newIceFishing;
    }
}
