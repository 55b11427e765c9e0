/*
 * Initialize scales the object uniformly by weight times the shared visualSizeFactor.
 */
using BitStrap;
using UnityEngine;

public class FeederWeight : MonoBehaviour
{
	public GameObject model;

	public static float visualSizeFactor = 1f;

	public float weight = 1;
	public void Initialize ()
	{
		transform.localScale = Vector3.one * weight * visualSizeFactor;
	}
}
