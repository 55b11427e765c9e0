using System.Collections.Generic;
using UnityEngine;

// Swaps the material of this object's renderer between prepared ones: the auger uses 0 for its
// normal look and 1 for its faded one.
public class ChangeMaterial : MonoBehaviour
{
    public List<Material> materials = new List<Material>();

    Renderer targetRenderer;

    public void SetMaterial(int index)
    {
        if (index < 0 || index >= materials.Count)
            return;

        if (targetRenderer == null)
            targetRenderer = GetComponent<Renderer>();

        if (targetRenderer)
            targetRenderer.sharedMaterial = materials[index];
    }
}
