/*
 * Switches groups of GameObjects on and off. At start every object in hidenObjects is activated,
 * and ChangeVisibleState applies per-entry flags from hidenObjects2 and one shared flag to all of
 * hidenObjects.
 */
using UnityEngine;
using BitStrap;


public class HideShowObjectTools : MonoBehaviour {

        [System.Serializable]
        public struct stPartVisible
        {
            public bool      isVisible;
            public GameObject gameObject;
        }

    public GameObject[] hidenObjects;
    public stPartVisible[] hidenObjects2;

    public bool objectVisible = true;
    /// <summary>
    /// Holds the value ChangeVisibleState last applied. It starts true to match Start, which
    /// activates every object in hidenObjects.
    /// </summary>
    bool objectVisibleOld = true;
	// Use this for initialization
	void Start()
    {
        foreach (GameObject obj in hidenObjects)
        {
            obj.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDrawGizmos()
    {
 
        
    }

    void ChangeVisibleState()
    {
        // Per-entry flags are reapplied and logged on every call, and entries without an object
        // are skipped.
        foreach (var currentObj in hidenObjects2)
        {
            if (currentObj.gameObject)
            {
                currentObj.gameObject.SetActive(currentObj.isVisible);
                Debug.Log("Object status " + currentObj.gameObject.name + " visible " + currentObj.isVisible);
            }
        }

        // The shared flag is applied to the group only when it differs from the value applied last
        // time.
        if (objectVisible == objectVisibleOld)
        {
            return;
        }

        foreach (GameObject obj in hidenObjects)
        {
            if (obj)
            {
                obj.SetActive(objectVisible);
            }
        }

        objectVisibleOld = objectVisible;

    }

    [Button]
    public void Test()
    {

    }

}
