/*
 * Invisible trigger zone that tells the game controller when an object tagged PLAYER enters or
 * leaves it. The mesh is hidden at Awake.
 */
using UnityEngine;

public class FisheryExit : MonoBehaviour 
{
	public void Awake()
	{
		if (GetComponent<MeshRenderer>())
		{
			GetComponent<MeshRenderer>().enabled = false;
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if (MultiTagsHelperMethods.HasTag(col.gameObject, "PLAYER"))
		{
			GameController.Instance.FisheryExitEnter();
			Debug.Log("FisheryExit " + col.gameObject.name);
		}
	}

	void OnTriggerExit(Collider col)
	{
		if (MultiTagsHelperMethods.HasTag(col.gameObject, "PLAYER"))
		{
			GameController.Instance.FisheryExitExit();
		}
	}
}
