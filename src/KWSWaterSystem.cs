/// <summary>
/// KWS water system variant that inherits every empty dummy implementation unchanged.
/// </summary>
public class KWSWaterSystem : DummyWaterSystem
{
}
