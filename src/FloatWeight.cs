/*
 * Scales the float's weight uniformly by its weight times a size factor shared by all instances.
 */
using UnityEngine;
using UnityEngine.UI;


public class FloatWeight : MonoBehaviour
{
    public GameObject model;
    public float weight = 0.3f;

    /// <summary>
    /// Read only in Initialize, so changing it later leaves weights that are already initialized
    /// unchanged.
    /// </summary>
    public static float visualSizeFactor = 1f;

    public void Initialize()
    {
        transform.localScale = Vector3.one * weight * visualSizeFactor;
    }
}
