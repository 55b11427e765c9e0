/*
 * Picks one water system implementation from the serialized type, deactivates both candidates,
 * then activates and initializes the chosen one. After that, rain, wind, ripple and quality calls
 * are forwarded to it. Initialize must run before any forwarding method, because _waterSystem is
 * only assigned there. The chosen type is also published in a static field, and the component
 * hands out the normal or winter water parameters.
 */
using UnityEngine;
public class FishingWaterSystem : MonoBehaviour
{	
	public enum WaterSystemType
	{
	    KWS,
	    Crest
	}
	/// <summary>
	/// Static copy of the selected type, overwritten by the latest Initialize call, so other code
	/// can read it without a reference to this component.
	/// </summary>
	public static WaterSystemType waterSystemType = WaterSystemType.Crest;

    [SerializeField] private WaterParameters _waterParametersNormal;
    [SerializeField] private WaterParameters _waterParametersWinter;
    [SerializeField] private KWSWaterSystem _kwsWaterSystem;
    [SerializeField] private CrestWaterSystem _crestWaterSystem;
    
    [SerializeField] private WaterSystemType _waterSystemType = WaterSystemType.Crest;

    [SerializeField] private float _windSpeedMin = 0.5f;
    [SerializeField] private float _windSpeedMax = 1.25f;

    private WaterSystemBase _waterSystem;

    public void Initialize()
    {
	    waterSystemType = _waterSystemType;
	    
	    // Both are deactivated first so that only the selected system is left active after the
	    // switch.
	    _kwsWaterSystem.gameObject.SetActive(false);
		_crestWaterSystem.gameObject.SetActive(false);

		switch (_waterSystemType)
		{
			case WaterSystemType.KWS:
				_waterSystem = _kwsWaterSystem;
				break;
			case WaterSystemType.Crest:
				_waterSystem = _crestWaterSystem;
				break;
		}
		
		_waterSystem.gameObject.SetActive(true);

		_waterSystem.Initialize();
    }

    public void SetRainIntensity(float ratio)
    {
	    _waterSystem.SetRainIntensity(ratio);
    }
    
    public void SetWindDirection(float angle)
    {
		_waterSystem.SetWindDirection(angle);
    }
    
    /// <summary>
    /// The Update variants default to empty methods in the base class, so a system that does not
    /// override them ignores these calls.
    /// </summary>
    public void UpdateWindDirection(float angle)
    {
        _waterSystem.UpdateWindDirection(angle);
    }
    
    public void SetWindStrength(float ratio)
    {
		_waterSystem.SetWindStrength(ratio);
    }
    
    public void UpdateWindStrength(float ratio)
    {
        _waterSystem.UpdateWindStrength(ratio);
    }

    public void SetWaterRipples(bool use)
    {
	    _waterSystem.SetWaterRipples(use);
    }

    public void SetQuality(RenderSettingsMy.RenderQuality quality)
    {
	    _waterSystem.SetQuality(quality);
    }

    public void SetReflectionQuality(RenderSettingsMy.ReflectionQuality quality)
    {
	    _waterSystem.SetReflectionQuality(quality);
    }
    
    public WaterParameters GetWaterParameters(bool isWinter)
    {
	    return isWinter ? _waterParametersWinter : _waterParametersNormal;
    }
}
