/*
 * Clones meshes and materials at startup. Awake reads .mesh on even-indexed MeshFilters and
 * .material on even-indexed MeshRenderers and SkinnedMeshRenderers, which makes Unity give each
 * one its own copy. It then logs the counts and names.
 */
using UnityEngine;

public class Example : MonoBehaviour
{
	[SerializeField] private bool GenerateInstances = true;

	void Awake()
	{
		if (!GenerateInstances)
		{
			return;
		}

		int counter = 0;
		string log = string.Empty;

		var meshes = FindObjectsOfType<MeshFilter>();
		for (int i = 0; i < meshes.Length; i++)
		{
			if (i % 2 == 0)
			{
				var m = meshes[i].mesh;
				log += m.ToString() + " ";
				counter++;
			}
		}
		Debug.Log("Instantiated " + counter + " meshes. " + log);

		counter = 0;
		log = string.Empty;

		var renderers = FindObjectsOfType<MeshRenderer>();
		for (int i = 0; i < renderers.Length; i++)
		{
			if (i % 2 == 0)
			{
				var m = renderers[i].material;
				log += m.ToString() + " ";
				counter++;
			}
		}

		// Counter and log carry on from the renderer loop, so the materials log line covers both
		// renderer kinds.
		var skins = FindObjectsOfType<SkinnedMeshRenderer>();
		for (int i = 0; i < skins.Length; i++)
		{
			if (i % 2 == 0)
			{
				var m = skins[i].material;
				log += m.ToString() + " ";
				counter++;
			}
		}

		Debug.Log("Instantiated " + counter + " materials. " + log);
	}
}
