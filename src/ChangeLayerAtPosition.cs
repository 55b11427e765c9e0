/*
 * Runs once at load. If the object sits at or below minHeight, it activates the listed objects,
 * or, when the list is empty, moves the whole hierarchy onto newLayer. Objects above minHeight are
 * left untouched.
 */
using System.Collections.Generic;
using UnityEngine;
using BitStrap;

public class ChangeLayerAtPosition : MonoBehaviour {

    public float minHeight;
    public string newLayer = "Terrain";
    public List<GameObject> objectsToActivate = new List<GameObject>();

    void Awake()
    {
        if (transform.position.y > minHeight) return;

        if (objectsToActivate.Count > 0)
        {
            for (int i = 0; i < objectsToActivate.Count; i++)
            {
                objectsToActivate[i].SetActive(true);
            }
        }
        else
        {
            Utilities.SetLayerRecursively(gameObject, newLayer);
        }
    }
}
