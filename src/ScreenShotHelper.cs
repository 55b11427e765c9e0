using UnityEngine;

/// <summary>
/// While enabled, the player is parented here two units above this object and the listed objects
/// are hidden; disabling restores them.
/// </summary>
public class ScreenShotHelper : MonoBehaviour
{
    public FishingPlayer player;
    public GameObject[] objectsToHide;

    void OnEnable()
    {
        player.transform.parent = transform;
        player.transform.position = transform.position + Vector3.up * 2;

        foreach (GameObject obj in objectsToHide)
        {
            obj.SetActive(false);
        }
    }

    void OnDisable()
    {
        // Unparenting keeps the player's raised world position.
        player.transform.parent = null;
        
        foreach (GameObject obj in objectsToHide)
        {
            obj.SetActive(true);
        }
    }
}
