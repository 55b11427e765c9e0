/*
 * Keeps the ice textures scaled to this object's size. UpdateTiling sets main and detail texture
 * tiling on both the top and bottom renderers from the local X and Z scale times the tiling
 * factors. When a FisheryEditor instance exists, it hides the bottom and reapplies tiling every
 * LateUpdate. Otherwise tiling is set only once, in Start.
 */
using UnityEngine;
using BitStrap;

public class IceEditor : MonoBehaviour
{
    public GameObject iceTop;
    public GameObject iceBottom;

    public Vector2 tilingFactorMain = Vector2.one;
    public Vector2 tilingFactorSecondary = Vector2.one;

    void Start()
    {
        UpdateTiling();

        if (FisheryEditor.Instance)
        {
            iceBottom.gameObject.SetActive(false);
        }
    }

    void LateUpdate()
    {
        //Skip this in game mode
        if (!FisheryEditor.Instance)
        {
            return;
        }

        UpdateTiling();
    }

    public void UpdateTiling()
    {
        Material mat = null;
        // Example: local scale X 10 and Z 4 with tilingFactorMain (0.5, 1) gives main tiling (5,
        // 4). Reading .material gives each renderer its own material instance, so other objects
        // sharing the material are not affected.
        for (int i = 0; i < 2; i++)
        {
            mat = (i == 0) ? iceTop.GetComponent<MeshRenderer>().material : iceBottom.GetComponent<MeshRenderer>().material;

            Vector2 newSize = Vector2.one;
            newSize.x = transform.localScale.x * tilingFactorMain.x;
            newSize.y = transform.localScale.z * tilingFactorMain.y;

            mat.mainTextureScale = newSize;

            newSize.x = transform.localScale.x * tilingFactorSecondary.x;
            newSize.y = transform.localScale.z * tilingFactorSecondary.y;

            mat.SetTextureScale("_DetailAlbedoMap", newSize);
        }
    }
}
