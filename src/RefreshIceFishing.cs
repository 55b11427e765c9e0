/*
 * Adapts an object to whether the current level is an ice level. Start destroys the object when it
 * is not enabled for that season; otherwise it assigns that season's material to every child mesh
 * renderer and can set a snow value. A materialID of 0 replaces the whole material, and any other
 * value replaces only that slot. SetIceMaterials applies the ice material from an editor button.
 */
using System.Collections.Generic;
using UnityEngine;

public class RefreshIceFishing : MonoBehaviour
{
    public bool activeNormal = true;
    public bool activeIce = true;

    public Material materialNormal;
    public Material materialIce;
    public int materialID;

    public bool updateSnow;

    public List<Material> materialsNormal = new List<Material>();
    public List<Material> materialsIce = new List<Material>();


    public void Start()
    {
        // Without a game controller instance nothing changes, so the object keeps its scene setup.
        if (GameController.Instance == null)
            return;

        bool ice = GameController.Instance.iceLevel;

        gameObject.SetActive(ice && activeIce || !ice && activeNormal);

        if (ice && !activeIce)
        {
            // The return is needed because the object no longer exists after DestroyImmediate.
            DestroyImmediate(gameObject, true);
            return;
        }
        else if (!ice && !activeNormal)
        {
            DestroyImmediate(gameObject, true);
            return;
        }

        MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>(true);

        for (int i = 0; i < renderers.Length; i++)
        {
            // If the season's material is unset, the renderers are left unchanged.
            if (!ice && materialNormal)
            {
                if (materialID == 0)
                    renderers[i].material = materialNormal;
                else
                    ReplaceMaterial(renderers[i], materialNormal);
            }
            else if (ice && materialIce)
            {
                if (materialID == 0)
                    renderers[i].material = materialIce;
                else
                    ReplaceMaterial(renderers[i], materialIce);
            }
        }

        // update the snow on the trees
        if (updateSnow && GetComponent<MeshRenderer>().material.HasProperty("_Snow"))
            GetComponent<MeshRenderer>().material.SetFloat("_Snow", ice ? 1f : 0f);
    }

    [BitStrap.Button]
    public void SetIceMaterials()
    {
        MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>(true);

        for (int i = 0; i < renderers.Length; i++)
        {
            if (materialID == 0)
                renderers[i].material = materialIce;
            else
                ReplaceMaterial(renderers[i], materialIce);
        }
    }

    // materials returns a copy, so the changed array has to be assigned back
    private void ReplaceMaterial(Renderer renderer, Material material)
    {
        Material[] materials = renderer.materials;
        // materialID must be a valid slot index on every child renderer; otherwise the indexer
        // throws.
        materials[materialID] = material;
        renderer.materials = materials;
    }

}
