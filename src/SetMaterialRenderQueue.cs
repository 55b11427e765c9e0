/*
 * Assigns a fixed render queue value to the referenced material at Start.
 */
using UnityEngine;

public class SetMaterialRenderQueue : MonoBehaviour
{
	[SerializeField] private Material _material;
	[SerializeField] private int _newRenderQueue = 2000;

	private void Start()
	{
		_material.renderQueue = _newRenderQueue;
	}
}
