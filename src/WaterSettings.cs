/*
 * Holds editor choices for water colors, wave directionality and wind direction, and copies each
 * into the first two profiles of the UltimateWater Water's ProfilesManager. Setters store the
 * value first and touch the water only when water is assigned, so UpdateWater can push the stored
 * colors and directionality once it is set. Color pickers feed the setters through the
 * UpdateColorPicker methods, while OnEnable and Reset push the stored colors back into the
 * pickers. Absorption colors are stored as transmission and handed to the profiles as absorption
 * coefficients.
 */
using UnityEngine;
using UnityEngine.UI;


using UIWidgets;

using UltimateWater;
using Sellaro;
using Sellaro.IceFishing;

public class WaterSettings : MonoBehaviour
{
    public UltimateWater.WaterProfile waterProfileLight;
    public UltimateWater.WaterProfile waterProfileHeavy;

    public Transform waterDirectionPointer;

    [Space(10)]
    public ColorPicker colorPickerDiffuse;
    public ColorPicker colorPickerAbsorption;
    public ColorPicker colorPickerAbsorptionUnderwater;

    public Toggle underwaterEffectToggle;

    public Color diffuseColor = Color.white;
    public Color absorptionColor = Color.white;
    public Color absorptionColorUnderwater = Color.white;

    public Color startAbsorptionColorUnderwater = Color.white;

    public float waterDirectionality = 0.35f;

    [HideInInspector]
    public Water water;

    public float waterDirection;

    private void Awake ()
    {
    }

    private void OnEnable()
    {
        // The pickers are filled from the stored colors only once a Water is assigned.
        if (water == null) return;

        colorPickerDiffuse.Color = diffuseColor;
        colorPickerAbsorption.Color = absorptionColor;
        colorPickerAbsorptionUnderwater.Color = absorptionColorUnderwater;
    }

    public void UpdateWater ()
    {
        SetColorDiffuse(diffuseColor);
        SetColorAbsorption(absorptionColor);
        SetColorAbsorptionUnderwater(absorptionColorUnderwater);

        SetDirectionality(waterDirectionality);
        // SetDirection only rotates the pointer, so the wave system is given the pointer itself.
        if (water) water.WindWaves.WindDirectionPointer = waterDirectionPointer;
    }

    public void UpdateWaterGame(Color colorDiffuse, Color colorTransmission, float directionality, float direction)
    {
    }

    #region Colors

    #region Diffuse

    public Color GetColorDiffuse ()
    {
        return diffuseColor;
    }

    public void SetColorDiffuse (Color newColor)
    {
        diffuseColor = newColor;

        if (water == null) return;

        // Both profile slots are written, so ProfilesManager must hold at least two profiles.
        water.ProfilesManager.Profiles[0].Profile.DiffuseColor = newColor;
        water.ProfilesManager.Profiles[1].Profile.DiffuseColor = newColor;
    }

    public void UpdateColorPickerDiffuse()
    {
        SetColorDiffuse(colorPickerDiffuse.Color);
    }

    #endregion

    #region Absorption

    public Color GetColorAbsorption ()
    {
        return absorptionColor;
    }

    public void SetColorAbsorption (Color newColor, bool isTransmission = true)
    {
        absorptionColor = newColor;

        // With isTransmission false, newColor is already an absorption coefficient: the stored
        // color becomes its transmission exp(-x), so 0.693 is stored as about 0.5, while the
        // coefficient itself goes to the profiles.
        if (!isTransmission)
        {
            absorptionColor.r = Mathf.Exp(-absorptionColor.r);
            absorptionColor.g = Mathf.Exp(-absorptionColor.g);
            absorptionColor.b = Mathf.Exp(-absorptionColor.b);
        }

        if (water == null) return;

        // Converts transmission to a coefficient per channel: 0.5 becomes about 0.693 and 1
        // becomes 0; alpha is left as it was.
        if (isTransmission)
        {
            newColor.r = -Mathf.Log(newColor.r);
            newColor.g = -Mathf.Log(newColor.g);
            newColor.b = -Mathf.Log(newColor.b);
        }

        water.ProfilesManager.Profiles[0].Profile.AbsorptionColor = newColor;
        water.ProfilesManager.Profiles[1].Profile.AbsorptionColor = newColor;
    }

    public void UpdateColorPickerAbsorption()
    {
        SetColorAbsorption(colorPickerAbsorption.Color);
    }

    #endregion

    #region Absorption Underwater

    public Color GetColorAbsorptionUnderwater ()
    {
        return absorptionColorUnderwater;
    }

    public void SetColorAbsorptionUnderwater (Color newColor, bool isTransmission = true)
    {
        absorptionColorUnderwater = newColor;

        if (!isTransmission)
        {
            absorptionColorUnderwater.r = Mathf.Exp(-absorptionColorUnderwater.r);
            absorptionColorUnderwater.g = Mathf.Exp(-absorptionColorUnderwater.g);
            absorptionColorUnderwater.b = Mathf.Exp(-absorptionColorUnderwater.b);
        }

        if (water == null) return;
        
        if (isTransmission)
        {
            newColor.r = -Mathf.Log(newColor.r);
            newColor.g = -Mathf.Log(newColor.g);
            newColor.b = -Mathf.Log(newColor.b);
        }

        // Builds a two-key gradient at newColor with full alpha from depth 0 to 1, so underwater
        // absorption is the same at every depth, then gives it to both profiles.
        Gradient aux = water.ProfilesManager.Profiles[0].Profile.AbsorptionColorByDepth;
        GradientColorKey[] colorKeys = new GradientColorKey[2];
        GradientAlphaKey[] alphaKeys = new GradientAlphaKey[2];

        colorKeys[0].color = colorKeys[1].color = newColor;
        alphaKeys[0].alpha = alphaKeys[1].alpha = 1;
        colorKeys[0].time = alphaKeys[0].time = 0;
        colorKeys[1].time = alphaKeys[1].time = 1;
        aux.SetKeys(colorKeys, alphaKeys);

        water.ProfilesManager.Profiles[0].Profile.AbsorptionColorByDepth = aux;
        water.ProfilesManager.Profiles[1].Profile.AbsorptionColorByDepth = aux;

        water.ProfilesManager.Profiles[0].Profile.AbsorptionColorByDepth = aux;
        water.ProfilesManager.Profiles[1].Profile.AbsorptionColorByDepth = aux;
    }

    public void UpdateColorPickerAbsorptionUnderwater()
    {
        SetColorAbsorptionUnderwater(colorPickerAbsorptionUnderwater.Color);
    }

    #endregion

    #endregion

    #region Wave

    #region Directionality

    public float GetDirectionality ()
    {
        return waterDirectionality;
    }

    public void SetDirectionality (float dir)
    {
        waterDirectionality = dir;

        if (water == null) return;

        water.ProfilesManager.Profiles[0].Profile.Directionality = dir;
        water.ProfilesManager.Profiles[1].Profile.Directionality = dir;
    }

    #endregion

    #region Wave Direction

    public float GetDirection ()
    {
        return waterDirection;
    }

    public void SetDirection (float dir)
    {
        // The normalized angle becomes the pointer's yaw; the profiles are not changed here.
        waterDirection = Utilities.GetAngleNormalRange(dir);
        Vector3 newEulers = waterDirectionPointer.eulerAngles;
        newEulers.y = waterDirection;

        waterDirectionPointer.eulerAngles = newEulers;
    }

    #endregion

    #endregion

    #region Reset

    public void Reset()
    {
        // Diffuse and absorption reset to the light profile's data; its absorption is a
        // coefficient, hence false, while the underwater start color is treated as transmission.
        SetColorDiffuse(waterProfileLight.Data.DiffuseColor);
        SetColorAbsorption(waterProfileLight.Data.AbsorptionColor, false);

        SetColorAbsorptionUnderwater(startAbsorptionColorUnderwater);

        colorPickerDiffuse.Color = diffuseColor;
        colorPickerAbsorption.Color = absorptionColor;
        colorPickerAbsorptionUnderwater.Color = absorptionColorUnderwater;
    }

    #endregion

    public void UpdateUnderwaterEffect ()
    {
        // Shows or hides the underwater camera, then saves the choice in the player settings when
        // GlobalSettings exists.
        FisheryEditor.Instance.ShowUnderwaterCamera(underwaterEffectToggle.isOn);

        if (GlobalSettings.Instance)
        {
            GlobalSettings.Instance.playerSettings.editorUnderwaterEffect = underwaterEffectToggle.isOn;
            GlobalSettings.Instance.playerSettings.Save();
        }
    }
}
