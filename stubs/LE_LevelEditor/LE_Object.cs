// Stand-in for the runtime level editor's LE_Object: a placeable level object with custom properties and the resource path it was placed from.
using System.Collections.Generic;
using UnityEngine;

public class LE_Object : MonoBehaviour
{
    private static readonly Dictionary<string, LE_Object> s_prefabs = new Dictionary<string, LE_Object>();

    public Vector4 CustomProperties;

    internal string m_resourcePath;

    // The editor loads placeable objects by resource path; there is no Resources folder headless,
    // so prefabs are registered under their path (placing one registers it as well).
    public static void RegisterPrefab(string resourcePath, LE_Object prefab)
    {
        if (!string.IsNullOrEmpty(resourcePath) && prefab != null)
        {
            s_prefabs[resourcePath] = prefab;
        }
    }

    internal static LE_Object FindPrefab(string resourcePath)
    {
        LE_Object prefab;
        if (resourcePath != null && s_prefabs.TryGetValue(resourcePath, out prefab) && prefab != null)
        {
            return prefab;
        }
        return Resources.Load<LE_Object>(resourcePath);
    }

    // A copy of the prefab registered under the path, or null when there is none.
    internal static LE_Object Spawn(string resourcePath, string name, Vector3 position, Quaternion rotation, Vector3 scale)
    {
        LE_Object prefab = FindPrefab(resourcePath);
        if (prefab == null)
        {
            return null;
        }
        LE_Object instance = Instantiate(prefab, position, rotation);
        instance.name = string.IsNullOrEmpty(name) ? prefab.name : name;
        instance.transform.localScale = scale;
        instance.m_resourcePath = resourcePath;
        instance.gameObject.SetActive(true);
        return instance;
    }
}
