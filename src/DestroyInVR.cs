/*
 * When VR is on at Start, objects whose x scale is below minScale are destroyed immediately or
 * only deactivated, depending on destroy.
 */
using UnityEngine;

public class DestroyInVR : MonoBehaviour {

	public static int howMany = 0;

	public bool destroy;
	public float minScale = 1.6f;

	void Start () 
	{
		if (!VRManager.IsVROn()) return;

		if (transform.localScale.x < minScale)
		{
			if (destroy)
			{
				DestroyImmediate(transform.gameObject);
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}
}
