/*
 * Drives a slider for the current equipment set, either float depth in centimetres or float weight
 * in grams, chosen by isDepthWidget. Refresh runs on each enable: it loads the stored value into
 * the slider and locks the slider when equipment cannot be changed. UpdateValue writes the slider
 * value back to the set's parameters, notifies the manager and rebuilds the label through
 * LanguageChanged. Each frame the depth widget reads step buttons, while the weight widget caps
 * the slider at the owned weight count and colors it by load.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FloatParamWidget : MonoBehaviour
{
    public Text text;
    private Slider slider;
    private EquipmentManager equipmentManager;
    [HideInInspector]
    public EquipmentGUI equipmentGUI;
    [HideInInspector]
    public EquipmentObject floatWeightObject;

    public Image fillImage;
    public List<Color> weightColors = new List<Color>();

    private float lastInput = 0f;
    public bool isDepthWidget = true;
    /// <summary>
    /// Minimum time in seconds between held-button steps, also used as the pause after a button is
    /// released.
    /// </summary>
    private float inputDelay = 0.06f;

    private void Start()
    {
        // Start runs after the first OnEnable, whose Refresh has already fetched slider.
        fillImage = slider.fillRect.GetComponent<Image>();
    }

    private void OnEnable()
    {
        Refresh();
    }

    private void Update()
    {
        if (isDepthWidget)
        {
            CheckInput();
        }

        if (!isDepthWidget && floatWeightObject != null && equipmentManager)
        {
            if (slider.maxValue != floatWeightObject.amount)
            {
                // Keeps the weight slider's maximum equal to the number of float weights owned.
                slider.maxValue = floatWeightObject.amount;
            }
            EquipmentObject floatEquipment = equipmentManager.GetCurrentEquipment(EquipmentObject.EquipmentType.FLOAT);
            if (floatEquipment != null)
            {
                FishingFloat fishingFloat = floatEquipment.prefab.GetComponent<FishingFloat>();
                // Needs at least four weightColors. Index 3 is used at twice optimalBurden or
                // more, otherwise index 1. For example, with optimalBurden 3, a value of 6
                // switches to index 3.
                if (slider.value >= fishingFloat.optimalBurden * 2f)
                {
                    fillImage.color = weightColors[3];
                }
                else
                {
                    fillImage.color = weightColors[1];
                }
            }
        }

        // Applied after the color choice, so a locked slider always gets half alpha.
        fillImage.color = new Color(fillImage.color.r, fillImage.color.g, fillImage.color.b, slider.interactable ? 1 : 0.5f);
    }

    private void CheckInput()
    {
        // Releasing either button restarts the timer, so the next step waits a full inputDelay.
        if (UtilitiesInput.GetButtonUp("FLOAT_LINE_INCREASE") || UtilitiesInput.GetButtonUp("FLOAT_LINE_DECREASE"))
        {
            lastInput = Time.realtimeSinceStartup;
        }

        if (Time.realtimeSinceStartup - lastInput < inputDelay)
        {
            return;
        }

        if (UtilitiesInput.GetButton("FLOAT_LINE_INCREASE") && slider.value < slider.maxValue)
        {
            slider.value += 1f;
        }
        if (UtilitiesInput.GetButton("FLOAT_LINE_DECREASE") && slider.value > slider.minValue)
        {
            slider.value -= 1f;
        }

        // Because the timer is reset on every frame that gets this far, held buttons step at most
        // once per inputDelay, about 16 times a second at 0.06 s.
        lastInput = Time.realtimeSinceStartup;
    }

    public void Refresh()
    {
        if (GlobalSettings.Instance)
        {
            equipmentManager = GlobalSettings.Instance.equipmentManager;
            floatWeightObject = equipmentManager.FindEquipment(EquipmentObject.EquipmentType.OTHER, "FLOAT_WEIGHT_01");
        }
        slider = GetComponent<Slider>();

        // Depth and weight are read from the current set's parameters, so each set keeps its own
        // values.
        if (equipmentManager)
        {
            if (isDepthWidget)
            {
                if (slider.value != equipmentManager.currentSetSpecificParameters.currentFloatDepth)
                {
                    slider.value = equipmentManager.currentSetSpecificParameters.currentFloatDepth;
                }
            }
            else
            {
                if (slider.value != equipmentManager.currentSetSpecificParameters.currentFloatWeight)
                {
                    slider.value = equipmentManager.currentSetSpecificParameters.currentFloatWeight;
                }
            }
        }

        if (equipmentGUI)
        {
            slider.interactable = equipmentGUI.canEquipmentBeChanged;
        }

        LanguageChanged();
    }

    public void UpdateValue()
    {
        if (equipmentManager)
        {
            if (isDepthWidget)
            {
                equipmentManager.currentSetSpecificParameters.currentFloatDepth = slider.value;
            }
            else
            {
                equipmentManager.currentSetSpecificParameters.currentFloatWeight = slider.value;
            }
        }

        // The manager is notified only when editing the active set while changes are allowed. The
        // value is stored either way.
        if (equipmentGUI && equipmentGUI.isCurrentSet && equipmentGUI.canEquipmentBeChanged && equipmentManager)
        {
            equipmentManager.EquipmentChanged(EquipmentObject.EquipmentType.FLOAT);
        }
        LanguageChanged();

        text.color = new Color(text.color.r, text.color.g, text.color.b, slider.interactable ? 1 : slider.colors.disabledColor.a);
    }

    public void LanguageChanged()
    {
        if (isDepthWidget)
        {
            // Depth is always shown in cm, with the converted imperial length on a second line
            // when imperial units are on.
            text.text = string.Empty + slider.value + " cm";
            if (GlobalSettings.Instance.playerSettings.imperialUnits)
            {
                text.text += "\n(" + UtilitiesUnits.GetLengthCmString(slider.value, "F1") + ")";
            }
        }
        else
        {
            // Weight is shown as chosen over owned, e.g. 2 / 5 g.
            text.text = string.Empty + slider.value + " / " + floatWeightObject.amount + " g";
        }
    }
}
