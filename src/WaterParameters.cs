using System.Collections.Generic;
using UltimateWater;
using UnityEngine;

// On the level's water: keeps the water profiles' colours as the level starts, so that what the game
// changes on them at run time can be put back (Reset), and the reflection colour for above or under
// the water.
public class WaterParameters : MonoBehaviour
{
    [HideInInspector]
    public Water water;

    public Color reflectionColor = Color.white;
    public Color reflectionColorUnderwater = Color.gray;

    [HideInInspector]
    public Color currentReflectionColor = Color.white;

    private List<WaterProfileData> startProfiles = new List<WaterProfileData>();

    //---------------------------------------------------------------------------------------------
    public void Initialize()
    {
        // Cleared first so a second Initialize does not append after the old entries and shift the
        // indices.
        startProfiles.Clear();
        if (water == null)
        {
            return;
        }
        Water.WeightedProfile[] profiles = water.ProfilesManager.Profiles;
        for (int i = 0; i < profiles.Length; i++)
        {
            WaterProfileData copy = new WaterProfileData();
            // A null profile still gets a default entry so entry i keeps matching profile i.
            if (profiles[i].Profile != null)
            {
                // Color is a struct, so the saved values do not follow later edits of the profile.
                copy.DiffuseColor = profiles[i].Profile.DiffuseColor;
                copy.AbsorptionColor = profiles[i].Profile.AbsorptionColor;
                copy.Directionality = profiles[i].Profile.Directionality;
            }
            startProfiles.Add(copy);
        }
    }

    /// <summary>
    /// Unity also calls a method named Reset in the Editor when the component is added or reset.
    /// </summary>
    public void Reset()
    {
        if (water != null)
        {
            Water.WeightedProfile[] profiles = water.ProfilesManager.Profiles;
            // Profiles beyond those saved at Initialize keep their current colours.
            for (int i = 0; i < profiles.Length && i < startProfiles.Count; i++)
            {
                if (profiles[i].Profile == null)
                {
                    continue;
                }
                profiles[i].Profile.DiffuseColor = startProfiles[i].DiffuseColor;
                profiles[i].Profile.AbsorptionColor = startProfiles[i].AbsorptionColor;
                profiles[i].Profile.Directionality = startProfiles[i].Directionality;
            }
        }
        // The reflection goes back to the above-water colour even when there is no water.
        SetReflectionColor(false);
    }

    public void SetReflectionColor(bool underwater)
    {
        currentReflectionColor = underwater ? reflectionColorUnderwater : reflectionColor;
    }
}
