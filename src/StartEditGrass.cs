/*
 * Switches the listed terrain objects between an editing layer and their runtime layers, and
 * records the active mode in the static getMapPixels flag. Awake calls FinishEdit, so every scene
 * start returns to the runtime layers. RemoveUnwantedGrassTextures logs the GameController's grass
 * ids, then passes every serialized grass map of the child foliage instances to
 * CheckGrassMapAndResize.
 */
using System.Collections.Generic;
using BitStrap;
using UnityEngine;

public class StartEditGrass : MonoBehaviour
{
	public GameObject foliageManager;

	public string editLayer = "Imposter";
	public string defaultLayer = "Terrain";

	public List<GameObject> terrains = new List<GameObject>();

	public string defaultLayerUnderwater = "Default";
	public List<GameObject> terrainsUnderwater = new List<GameObject>();

	/// <summary>
	/// Static, so one flag is shared by every instance and every scene.
	/// </summary>
	public static bool getMapPixels = true;

	//-------------------------------------------------------
	void Awake()
	{
		FinishEdit();
	}

	//-------------------------------------------------------
	[Button]
	public void StartEdit()
	{
		// Both modes set the foliage manager's local Y to 0 and keep X and Z.
		foliageManager.transform.localPosition = new Vector3(foliageManager.transform.localPosition.x, 0, foliageManager.transform.localPosition.z);

		foreach(var t in terrains)
		{
			t.layer = LayerMask.NameToLayer(editLayer);
		}

		foreach(var t in terrainsUnderwater)
		{
			t.layer = LayerMask.NameToLayer(editLayer);
		}

		getMapPixels = true;
	}

	//-------------------------------------------------------
	[Button]
	public void FinishEdit()
	{
		foliageManager.transform.localPosition = new Vector3(foliageManager.transform.localPosition.x, 0, foliageManager.transform.localPosition.z);

		foreach(var t in terrains)
		{
			// Null entries are skipped, so FinishEdit still runs when a listed terrain has been
			// removed.
			if(t != null)
				t.layer = LayerMask.NameToLayer(defaultLayer);
		}

		foreach(var t in terrainsUnderwater)
		{
			if(t != null)
				t.layer = LayerMask.NameToLayer(defaultLayerUnderwater);
		}

		getMapPixels = false;
	}

	[Button]
	public void RemoveUnwantedGrassTextures()
	{
		var fm = GetComponentsInChildren<uNature.Core.FoliageClasses.FoliageManagerInstance>();
		var gc = FindObjectOfType<GameController>();

		for(int i = 0; i < gc.grassIds.Count; i++)
		{
			Debug.Log("grassIds: " + gc.grassIds[i]);
		}

		for(int i = 0; i < fm.Length; i++)
		{
			for(int j = 0; j < fm[i]._serializedGrassMaps.Count; j++)
			{
				gc.CheckGrassMapAndResize(fm[i]._serializedGrassMaps[j]);
			}
		}
	}
}
