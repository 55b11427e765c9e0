/*
 * Shows the fishing HUD. Callers push gameplay values through the public Update, Show and alarm
 * methods, and each method writes them into UI text, sliders and energy bars, often copying the
 * same value to a VR label and to an optional bait indicator. Start hides the debug widgets unless
 * cheats are on in the global settings, creates the tension alarm sound in a paused state and
 * picks the tension widget layout. The alarm is delayed: StartTensionAlarm sets a short timer, and
 * Update counts it down before SetTensionAlarm plays the sound and blinks the bars. Some widgets
 * are hidden by moving them far below the view instead of deactivating them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class HUDFishing : MonoBehaviour {

    public Text fishStateText;
    public GameObject distanceParent;
    public Text distanceValue;
    public Text depthValue;
    public Text distanceValueVR;
    public Text depthValueVR;
    public Text lineLengthValue;
    public Text maxLineLengthValue;
    public Text fishDurabilityDrainValue;
    public Slider throwStrengthSlider;
    public EnergyBar throwStrengthBar;
    public Slider flyCastSlider;

    public EnergyBar reelSpeedEnergyBar;
    /// <summary>
    /// Needs at least five images, because UpdateReelSpeedNew reads indices 0 to 4 directly.
    /// </summary>
    public List<Image> reelSpeedWidgets = new List<Image>();

    /// <summary>
    /// Chooses which of the three tension bars is shown; ChangeTensionWidget activates only the
    /// parent of the matching bar.
    /// </summary>
    public enum TensionWidgetType {
        STRAIGHT_BOTTOM,
        GAUGE_BOTTOM,
        GAUGE_BOTTOM_SHORT
    }

    [Space(10)]
    public TensionWidgetType tensionWidgetType;
    public EnergyBar tensionEnergyBar;
    public EnergyBar tensionEnergyBarGauge;
    public EnergyBar tensionEnergyBarGaugeShort;
    public EnergyBarToolkit.FilledRendererUGUI filledRendererUGUI;
    public EnergyBarToolkit.FilledRendererUGUI filledRendererUGUIGauge;
    public EnergyBarToolkit.FilledRendererUGUI filledRendererUGUIGaugeShort;
    public Transform tensionEnergyBarsParent;
    public GameObject tensionAlarmParent;

    public Slider fishDurability;
    public Slider strengthDifferenceSlider;

    public Text reelSpeedText;

    public Text dragText;
    public Transform dragIndicator;
    public float dragIndicatorSpeed = 3f;
    public Image dragRotator;

    public Text spinningMethodText;
    public List<GameObject> spinningLevels = new List<GameObject>();
    
    public Text baitStateText;

    public Text spinningMethodTextVR;
    /// <summary>
    /// Read with the same index as spinningLevels, so it must have at least as many entries.
    /// </summary>
    public List<GameObject> spinningLevelsVR = new List<GameObject>();
    public Text baitStateTextVR;

    // bait indicator
    public GameObject floatCameraWidget;
    public BaitIndicator baitIndicator;

    [HideInInspector]
    public AudioObject alarmTensionAudioObject;
    /// <summary>
    /// Seconds left before a pending alarm goes off; zero means no alarm is pending.
    /// </summary>
    [BitStrap.ReadOnly]
    public float alarmTimer = 0;

    private void Start() {
        fishDurability.gameObject.SetActive(false);
        strengthDifferenceSlider.gameObject.SetActive(false);

        // The sound starts and is paused at once, so the alarm later only pauses and unpauses this
        // one object; if Play returns nothing, SetTensionAlarm skips the sound.
        alarmTensionAudioObject = AudioController.Play("TensionAlarm_01");
        if (alarmTensionAudioObject) {
            alarmTensionAudioObject.Pause();
        }

        // An empty spinning method at level 1 turns off every level icon and clears both labels.
        UpdateSpinningMethod(SpinningMethodController.SpinningMethod.NONE, 1);
        UpdateBaitState(0);

        // Without GlobalSettings, the line length and drain labels keep their scene state.
        if (GlobalSettings.Instance && !GlobalSettings.Instance.turnOnMyCheats) {
            lineLengthValue.gameObject.SetActive(false);
            fishDurabilityDrainValue.gameObject.SetActive(false);
            fishDurability.gameObject.SetActive(false);
            strengthDifferenceSlider.gameObject.SetActive(false);
        }

        if (GlobalSettings.Instance) {
            ChangeTensionWidget(GlobalSettings.Instance.playerSettings.tensionWidgetType);
        } else {
            ChangeTensionWidget(TensionWidgetType.STRAIGHT_BOTTOM);
        }
    }

    private void Update() {
        // For example, StartTensionAlarm(true) sets 0.3; after about 0.3 seconds of frames the
        // alarm turns on once, and the timer goes back to 0 so it does not fire again.
        if (alarmTimer > 0f) {
            alarmTimer -= Time.deltaTime;
            if (alarmTimer <= 0f) {
                SetTensionAlarm(true);
                alarmTimer = 0f;
            }
        }
    }

    public void RefreshSetting() {
        UpdateDistance(0f);
        UpdateDepth(0f);
        UpdateThrowStrength(0f);
        UpdateTension(0f);
    }

    public void UpdateFishState(string fishState) {
        fishStateText.text = fishState;
    }

    public void UpdateFishDurability(float value) {
        fishDurability.value = value;
    }

    public void UpdateDistance(float value) {
        // Rounding once here makes the HUD labels and the bait indicator show the same number,
        // e.g. 12.46 becomes 12.5.
        value = (float)System.Math.Round(value, 1);
        string distanceStr = UtilitiesUnits.GetLengthString(value, "F1");
        distanceValue.text = distanceStr;
        distanceValueVR.text = distanceStr;
        if (baitIndicator) {
            baitIndicator.distanceValue.text = UtilitiesUnits.GetLengthSimpleString(value, "F1");
        }
    }

    public void UpdateDepth(float value) {
        // Depth is negative below the surface and is shown as a positive number; anything above
        // -0.1 counts as 0, and e.g. -2.34 is shown as 2.3.
        if (value > -0.1f) {
            value = 0f;
        }
        string depthStr = UtilitiesUnits.GetLengthString((float)System.Math.Round(-value, 1), "F1");
        depthValue.text = depthStr;
        depthValueVR.text = depthStr;

        if (baitIndicator) {
            baitIndicator.depthValue.text = depthValue.text;
        }
    }

    public void UpdateLineLength(float lineLength, float distance) {
        lineLengthValue.text =  string.Empty + lineLength.ToString("F2") + " / " + distance.ToString("F2");
        // The label is cyan when the first value is over 0.17; otherwise it is red when distance
        // is at least 1, and white otherwise.
        if (lineLength > 0.17f) {
            lineLengthValue.color = Color.cyan;
        } else {
            if (distance >= 1f) {
                lineLengthValue.color = Color.red;
            } else {
                lineLengthValue.color = Color.white;
            }
        }
    }

    public void UpdateMaxLineLength(float lineLength) {
    }

    public void UpdateFishDurabilityDrain(float value) {
        if (fishDurabilityDrainValue.gameObject.activeInHierarchy) {
            // Shown times ten and rounded to one decimal, e.g. 0.123 shows 1.2; nothing is written
            // while the label is hidden.
            fishDurabilityDrainValue.text = string.Empty + (float)System.Math.Round(value * 10d, 1);
        }
    }

    public void UpdateThrowStrength(float value) {
        throwStrengthSlider.value = value;
        // The energy bar takes an int, so the fractional part is cut off.
        throwStrengthBar.valueCurrent = (int)value;
    }

    public void UpdateFlyCast(float value) {
        flyCastSlider.value = value;
    }

    public void UpdateTension(float value) {
        // The value is scaled by 100 and floored, e.g. 0.456 gives 45. All three bars are set, so
        // switching layouts later still shows the current tension.
        tensionEnergyBar.valueCurrent = Mathf.FloorToInt(value * 100);

        tensionEnergyBarGauge.valueCurrent = Mathf.FloorToInt(value * 100);
        tensionEnergyBarGaugeShort.valueCurrent = Mathf.FloorToInt(value * 100);

        if (baitIndicator) {
            baitIndicator.tensionEnergyBar.valueCurrent = tensionEnergyBar.valueCurrent;
        }
    }

    public void UpdateReelSpeed(float value) {
        // The 0.1 offset means a speed of 0 shows 10 and 0.5 shows 60.
        reelSpeedEnergyBar.valueCurrent = Mathf.FloorToInt((value + 0.1f) * 100);
    }

    public void UpdateReelSpeedNew(float value) {
        // In VR reeling, the first segment is lit only while reeling in. Segments 1 to 4 light
        // above 0.15, 0.35, 0.55 and 0.75, so 0.4 lights segments 1 and 2.
        if (VRManager.Instance.IsVRReeling()) {
            reelSpeedWidgets[0].enabled = UtilitiesInput.isReelingIn;
        } else {
            reelSpeedWidgets[0].enabled = true;
        }
        reelSpeedWidgets[1].enabled = value > 0.15f;
        reelSpeedWidgets[2].enabled = value > 0.35f;
        reelSpeedWidgets[3].enabled = value > 0.55f;
        reelSpeedWidgets[4].enabled = value > 0.75f;
    }

    public void UpdateDrag(float value, bool isDragActive) {
        dragText.text =  string.Empty + Mathf.RoundToInt(value);
        // Rotation grows with drag, e.g. a drag of 10 at the default speed of 3 turns the
        // indicator 30 degrees.
        dragIndicator.localEulerAngles = new Vector3(0, 0, value * dragIndicatorSpeed);

        Color c = dragText.color;
        // Inactive drag fades the text and the rotator to 20% alpha.
        c.a = isDragActive ? 1f : 0.2f;
        dragText.color = c;
        if (dragRotator) {
            c = dragRotator.color;
            c.a = isDragActive ? 1f : 0.2f;
            dragRotator.color = c;
        }
    }

    public void UpdateBaitState(int value) {
        if (baitStateText) {
            // Only a value of 1 shows the translated label in upper case; any other value clears
            // it. The VR label is updated only when the main label exists.
            baitStateText.text = string.Empty + (value == 1 ? Utilities.GetTranslation("EQUIPMENT_PARAMETERS/GROUND").ToUpper() : string.Empty);
            baitStateTextVR.text = baitStateText.text;
        }
    }

    public void UpdateSpinningMethod(SpinningMethodController.SpinningMethod spinningMethod, int level) {
        // Without the main label, the method returns before reading either level list.
        if (spinningMethodText == null) {
            return;
        }

        for (int i = 0; i < spinningLevels.Count; i++) {
            // Icons below the given level are lit, e.g. level 2 lights the first two; none are lit
            // for NONE.
            spinningLevels[i].SetActive(spinningMethod != SpinningMethodController.SpinningMethod.NONE && i < level);
            spinningLevelsVR[i].SetActive(spinningLevels[i].activeSelf);
        }

        // Both labels are cleared first; for a real method, two spaces and then the name are added
        // to the main label and copied to the VR label.
        spinningMethodTextVR.text = spinningMethodText.text = string.Empty;
        if (spinningMethod == SpinningMethodController.SpinningMethod.NONE) {
            return;
        }

        spinningMethodTextVR.text = spinningMethodText.text += "  ";
        spinningMethodTextVR.text = spinningMethodText.text += SpinningMethodController.GetSpinningMethodName(spinningMethod);
    }

    public void ShowThrowSlider(bool show) {
        throwStrengthBar.valueCurrent = 0;
        // The throw bar is reset to zero, then its grandparent is moved 9999 units down to hide it
        // or back to zero to show it.
        throwStrengthBar.transform.parent.parent.localPosition = show ? Vector3.zero : Vector3.down * 9999;
    }

    public void ShowFlyCastSlider(bool show) {
        flyCastSlider.transform.parent.gameObject.SetActive(show);
    }

    public void ShowTensionSlider(bool show) {
        tensionEnergyBarsParent.localPosition = show ? Vector3.zero : Vector3.down * 9999;
    }

    public void ChangeTensionWidget(TensionWidgetType tensionWidgetType) {
        tensionEnergyBar.transform.parent.gameObject.SetActive(tensionWidgetType == TensionWidgetType.STRAIGHT_BOTTOM);
        tensionEnergyBarGauge.transform.parent.gameObject.SetActive(tensionWidgetType == TensionWidgetType.GAUGE_BOTTOM);
        tensionEnergyBarGaugeShort.transform.parent.gameObject.SetActive(tensionWidgetType == TensionWidgetType.GAUGE_BOTTOM_SHORT);
    }

    public void StartTensionAlarm(bool start) {
        // Stopping takes effect at once, while starting waits 0.3 seconds through Update.
        alarmTimer = start ? 0.3f : 0f;
        if (start == false) {
            SetTensionAlarm(false);
        }
    }

    public void SetTensionAlarm(bool start) {
        if (alarmTensionAudioObject) {
            if (start) {
                alarmTensionAudioObject.Unpause();
            } else {
                alarmTensionAudioObject.Pause();
            }
        }

        // Blinking is forced on the straight and full gauge renderers.
        filledRendererUGUI.forceBlinking = start;
        filledRendererUGUIGauge.forceBlinking = start;
        if (tensionAlarmParent) {
            tensionAlarmParent.gameObject.SetActive(start);
        }
    }

    public void InitStrengthDifference(Fish fish) {
        // The slider runs from minus the fish's starting strength up to 1, e.g. a starting
        // strength of 5 gives -5 to 1.
        strengthDifferenceSlider.minValue = -fish.StartStrength;
        strengthDifferenceSlider.maxValue = 1f;
    }

    public void UpdateStrengthDifference(float val) {
        strengthDifferenceSlider.value = val;
        // The fill turns green at zero or above and red below zero.
        if (val >= 0f) {
            strengthDifferenceSlider.fillRect.GetComponent<Image>().color = Color.green;
        } else {
            strengthDifferenceSlider.fillRect.GetComponent<Image>().color = Color.red;
        }
    }
}
