using UnityEngine;
using System.Collections.Generic;
using BitStrap;

public class MeshFilterCheck : MonoBehaviour
{
  private HashSet<string> objectsWithoutMesh = new HashSet<string>();

  [Button]
  private void CheckMeshFilters()
  {
    // Clear the set each time the script is run to ensure up-to-date results
    objectsWithoutMesh.Clear();

    // Check all children of this object
    CheckMeshFiltersRecursively(transform);

    // After the check is complete, log the results
    LogObjectsWithoutMesh();
  }

  /// <summary>
  /// GetComponentsInChildren already returns the whole subtree, so the recursion checks deeper
  /// objects again; the HashSet keeps each name once.
  /// </summary>
  private void CheckMeshFiltersRecursively(Transform parent)
  {
    // Get all the MeshFilters attached to the children
    MeshFilter[] meshFilters = parent.GetComponentsInChildren<MeshFilter>(true);

    foreach (MeshFilter meshFilter in meshFilters)
    {
      // If the MeshFilter has no mesh, add the object name to the set
      if (meshFilter.sharedMesh == null)
      {
        // Objects are stored by name, so different objects sharing a name are reported once.
        objectsWithoutMesh.Add(meshFilter.gameObject.name);
      }
    }

    // Check all children of this parent recursively (for nested children)
    for (int i = 0; i < parent.childCount; i++)
    {
      Transform child = parent.GetChild(i);
      CheckMeshFiltersRecursively(child);
    }
  }

  private void LogObjectsWithoutMesh()
  {
    // Log all the objects that have MeshFilters without a mesh reference
    foreach (string objectName in objectsWithoutMesh)
    {
      Debug.LogError("Missing mesh reference in GameObject: " + objectName);
    }
  }
}
