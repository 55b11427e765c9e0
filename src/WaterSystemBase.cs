/*
 * Defines the contract each water system implements: Initialize and the rain, wind, ripple and
 * quality setters are abstract. The two wind update methods are optional and do nothing unless a
 * subclass overrides them.
 */
using UnityEngine;

public abstract class WaterSystemBase : MonoBehaviour
{
  public abstract void Initialize();

  public abstract void SetRainIntensity(float ratio);
  public abstract void SetWindDirection(float angle);
  public abstract void SetWindStrength(float ratio);

  public virtual void UpdateWindDirection(float angle) { }
  public virtual void UpdateWindStrength(float ratio) { }

  public abstract void SetWaterRipples(bool use);
  public abstract void SetQuality(RenderSettingsMy.RenderQuality quality);
  public abstract void SetReflectionQuality(RenderSettingsMy.ReflectionQuality quality);
}
