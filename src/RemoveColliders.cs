/*
 * When a game controller exists, disables child colliders and mesh renderers according to its two
 * flags. Separately, it strips a water volume component along with the object of the first mesh
 * renderer found on it or its children.
 */
using UnityEngine;

/// <summary>
/// Disables all the colliders on a gameobject and all its children.
/// </summary>
public class RemoveColliders : MonoBehaviour
{
	public bool removeRenderer;
    public bool removeCollider = true;

    void Start()
    {
		// for AS
		if(GameController.Instance)
		{
            if (removeCollider)
            {
                // Only active children are found, because GetComponentsInChildren is called
                // without includeInactive.
                Collider[] childs = GetComponentsInChildren<Collider>();
                foreach (Collider child in childs)
                {
                    child.enabled = false;
                }
            }

			if(removeRenderer)
			{
				MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
				foreach (MeshRenderer render in renderers)
				{
					render.enabled = false;
				}
			}
		}

		// for WAi
		if (GetComponent<UltimateWater.WaterVolumeAdd>())
		{
			Destroy(GetComponent<UltimateWater.WaterVolumeAdd>());
			MeshRenderer renderer = GetComponentInChildren<MeshRenderer>();
			if (renderer) Destroy(renderer.gameObject);
		}
    }
}
