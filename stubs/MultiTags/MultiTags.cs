// Stand-in for the Multiple Tags asset's MultiTags component: a GameObject's extra tag set, and scene searches by tag.
using System.Collections.Generic;
using UnityEngine;

public class MultiTags : MonoBehaviour
{
    public List<string> localTags = new List<string>();

    // Active objects carrying the tag, either in a MultiTags set or as their own GameObject tag.
    public static GameObject[] FindGameObjectsWithMultiTag(string tag)
    {
        var found = new List<GameObject>();
        foreach (Transform t in FindObjectsOfType<Transform>())
        {
            if (t.gameObject.HasTag(tag))
                found.Add(t.gameObject);
        }
        return found.ToArray();
    }

    public static GameObject FindWithMultiTag(string tag)
    {
        GameObject[] found = FindGameObjectsWithMultiTag(tag);
        return found.Length > 0 ? found[0] : null;
    }
}
