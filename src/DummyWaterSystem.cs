/*
 * Implements each abstract water system method with an empty body, so subclasses that add no
 * overrides accept every call and do nothing.
 */
using UnityEngine;

public class DummyWaterSystem : WaterSystemBase
{
  public override void Initialize()
  {
  }

  public override void SetQuality(RenderSettingsMy.RenderQuality quality)
  {
  }

  public override void SetRainIntensity(float ratio)
  {
  }

  public override void SetReflectionQuality(RenderSettingsMy.ReflectionQuality quality)
  {
  }

  public override void SetWaterRipples(bool use)
  {
  }

  public override void SetWindDirection(float angle)
  {
  }

  public override void SetWindStrength(float ratio)
  {
  }
}
