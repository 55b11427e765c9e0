/*
 * Keeps only the current season's objects. On an ice level it destroys the normal objects and
 * activates the ice ones. Otherwise it destroys the ice objects and leaves the normal ones as they
 * are.
 */
using System.Collections.Generic;
using UnityEngine;

public class RefreshSeason : MonoBehaviour
{
    public List<GameObject> objectsNormal = new List<GameObject>();
    public List<GameObject> objectsIce = new List<GameObject>();

    public void Start()
    {
        if (GameController.Instance == null)
            return;

        bool ice = GameController.Instance.iceLevel;

        if (ice)
        {
            for (int i = 0; i < objectsNormal.Count; i++)
            {
                DestroyImmediate(objectsNormal[i], true);
            }

            // Clearing removes the destroyed entries from the list.
            objectsNormal.Clear();

            for (int i = 0; i < objectsIce.Count; i++)
            {
                objectsIce[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < objectsIce.Count; i++)
            {
                DestroyImmediate(objectsIce[i], true);
            }

            objectsIce.Clear();
        }

        
    }
}
