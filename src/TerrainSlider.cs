/*
 * Formats the value label of a terrain slider according to its sliderType, refreshing whenever the
 * slider is enabled. Size, strength and paint target show the value times 100, with a percent sign
 * on the last two. Height target shows metres scaled by the terrain's height.
 */
using UnityEngine;
using UnityEngine.UI;
using LE_LevelEditor.Logic.GameGUI;

public class TerrainSlider : MonoBehaviour
{
    public Slider slider;
    public Text valueText;

    public enum SliderType
    {
        SIZE,
        STRENGTH,
        HEIGHT_TARGET,
        PAINT_TARGET

    }
    public SliderType sliderType;

    /// <summary>
    /// Takes the Slider from the same object, replacing any inspector assignment.
    /// </summary>
    private void Awake()
    {
        slider = GetComponent<Slider>();
    }

    void OnEnable()
    {
        UpdateValue();
    }

    public void UpdateValue()
    {
        if(sliderType == SliderType.HEIGHT_TARGET)
        {
            // Only works with a running editor whose terrain instance exists; otherwise the text
            // is left as it was. Example: a value of 0.25 on terrain 400 units tall shows "100 m".
            if (FisheryEditor.Instance && FisheryEditor.Instance.le_LevelEditorMain && FisheryEditor.Instance.le_LevelEditorMain.m_logicTerrain != null && FisheryEditor.Instance.le_LevelEditorMain.m_logicTerrain.m_GUI3dTerrain.TerrainInstance)
            {
                float maxHeight = FisheryEditor.Instance.le_LevelEditorMain.m_logicTerrain.m_GUI3dTerrain.TerrainInstance.terrainData.size.y;

                valueText.text = (slider.value * maxHeight).ToString("F0")+" m";
            }

        }else if(sliderType == SliderType.SIZE)
        {
            valueText.text = (slider.value * 100).ToString("F0");
        }else if(sliderType == SliderType.STRENGTH)
        {
            valueText.text = (slider.value * 100).ToString("F0")+" %";
        }
        else if (sliderType == SliderType.PAINT_TARGET)
        {
            valueText.text = (slider.value * 100).ToString("F0") + " %";
        }
    }

}
