/*
 * Describes a catchable junk item by category, size, item link, weight and price, and can blow
 * itself up. Start derives experience from weight, and Explode hides the item's visuals and plays
 * an explosion effect and sound in their place.
 */
using UnityEngine;
using BitStrap;

public class Junk : MonoBehaviour
{
    public enum JunkType
    {
        NEUTRAL, GOOD, BAD, HOOK_MATERIAL, COUNT
    }

    public enum JunkSize
    {
        SMALL,
        MEDIUM
    }

    public enum JunkItem
    {
        NONE, BEER, GRENADE, MISSILE, HOOK_MATERIAL
    }

    public JunkType junkType;
    public JunkSize junkSize = JunkSize.MEDIUM;
    public JunkItem junkItem;

    public Transform hookPosition;

    public string junkItemId = string.Empty;    // if we have item that can be used, we point to it's junkId here
    public string junkName = "Junk";

    // in older version - "Junk parameter"
	public float weight = 1f;
	public float price = 10f;

    [ReadOnly]
    public int experience = 10;

    public float cost;
    public float parameter;

    public ParticleSystem particleExplosion;        // we plat this particle instead of the object
    public string soundExplosion = "Explosion_01";

    [HideInInspector]
    public bool isExploding = false;

    [Space(10)]     // test
    public Vector3 watchRotation = Vector3.zero;
    public Vector3 rotationAxis = new Vector3(0f, 1f, 0f);

    void Start()
    {
        // Experience is weight times ten, rounded, and overwrites the inspector value; a weight of
        // 1.5 gives 15.
        experience = Mathf.RoundToInt(weight * 10f);
    }

    public void Explode()
    {
        isExploding = true;

        MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();

        // The root's own renderer is only disabled so that the root stays active for the particle
        // child. Child renderers have their whole object deactivated instead.
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i].gameObject == gameObject)
                renderers[i].enabled = false;
            else
                renderers[i].gameObject.SetActive(false);
        }

        ParticleSystem part = Instantiate(particleExplosion);
        
        // Parenting the effect at zero local position and rotation makes the explosion appear at
        // the item and follow it.
        part.transform.parent = transform;
        part.transform.localPosition = Vector3.zero;
        part.transform.localRotation = Quaternion.identity;

        // set the layer
        Utilities.SetLayerRecursively(part.gameObject, "Weapon");
        
        part.Play();

        AudioController.Play(soundExplosion, transform);
    }

}
