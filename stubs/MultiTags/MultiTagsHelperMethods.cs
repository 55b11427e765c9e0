// Stand-in for the Multiple Tags asset's GameObject helpers: HasTag (own tag or any MultiTags entry) and AddTag, usable as extensions.
using UnityEngine;

public static class MultiTagsHelperMethods
{
    public static bool HasTag(this GameObject gameObject, string tag)
    {
        if (gameObject == null)
            return false;
        if (gameObject.tag == tag)
            return true;
        foreach (MultiTags tags in gameObject.GetComponents<MultiTags>())
        {
            if (tags.localTags.Contains(tag))
                return true;
        }
        return false;
    }

    public static void AddTag(this GameObject gameObject, string tag)
    {
        if (gameObject.HasTag(tag))
            return;
        MultiTags tags = gameObject.GetComponent<MultiTags>();
        if (tags == null)
            tags = gameObject.AddComponent<MultiTags>();
        tags.localTags.Add(tag);
    }
}
