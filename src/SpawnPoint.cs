using UnityEngine;

/// <summary>
/// Hides a spawn marker by deactivating this object and its active children.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
    void Start()
    {
    }

    public void HideSpawnPoint()
    {
        Transform[] transforms = GetComponentsInChildren<Transform>();
        foreach (var item in transforms)
        {
            item.gameObject.SetActive(false);
        }
    }
}
