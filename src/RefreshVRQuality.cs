using UnityEngine;

/// <summary>
/// Shows or hides the gameobject depending on the current render quality.
/// </summary>
public class RefreshVRQuality : MonoBehaviour
{
    /// <summary>
    /// How high the quality gotta be to show this?
    /// </summary>
    public RenderSettingsMy.RenderQuality minQualityToShow = RenderSettingsMy.RenderQuality.HIGH;

    void Awake()
    {
    }

    public void Refresh()
    {
        // The comparison uses the enum order, so qualities must be declared from lowest to
        // highest.
        gameObject.SetActive(GlobalSettings.Instance.renderSettings.currentQuality >= minQualityToShow);
    }
}
