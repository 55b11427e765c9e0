/*
 * Plays the kayak paddle sound, and in VR swaps the arm meshes to hands-only at start.
 */
using System.Collections.Generic;
using UnityEngine;

public class KayakController : MonoBehaviour
{
    public Material vrHandsMaterial;
    public List<SkinnedMeshRenderer> armsMeshRenderers = new List<SkinnedMeshRenderer>();

    void Start()
    {
        if (VRManager.IsVROn())
            ToggleVRArmRenderers();
    }

    public void PlaySoundKayakPaddle()
    {
        AudioController.Play("KayakPaddle_01", transform);
    }

    public void ToggleVRArmRenderers()
    {
        foreach (SkinnedMeshRenderer smr in armsMeshRenderers)
        {
            // Matching is by exact object name. Only these two meshes get the VR hands material,
            // and every other arm mesh is hidden.
            if (smr.name == "hand_left" || smr.name == "hand_right")
            {
                smr.material = vrHandsMaterial;
            }
            else
            {
                smr.enabled = false;
            }
        }
    }
}
