// Stand-in for Relief Terrain Pack's ReliefTerrain, its global settings holder and presets: value holders.
using UnityEngine;

public class ReliefTerrainGlobalSettingsHolder
{
    public Vector4 ReliefTransform;

    public void RefreshAll()
    {
    }
}

public class ReliefTerrain : MonoBehaviour
{
    public ReliefTerrainGlobalSettingsHolder globalSettingsHolder = new ReliefTerrainGlobalSettingsHolder();
}

public class ReliefTerrainPresetHolder : ScriptableObject
{
}
