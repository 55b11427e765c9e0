// Stand-in for the fish-school asset's SchoolController: a real list of school children, one per added kept fish, browsed in order.
using System.Collections.Generic;
using UnityEngine;

public class SchoolController : MonoBehaviour
{
    private readonly List<SchoolChild> _children = new List<SchoolChild>();

    public void AddFish(object fishKept)
    {
        GameObject fishObject = new GameObject("SchoolChild");
        fishObject.transform.parent = transform;
        fishObject.transform.localPosition = Vector3.zero;
        SchoolChild child = fishObject.AddComponent<SchoolChild>();
        child._cacheTransform = fishObject.transform;
        child.FishKept = fishKept;
        _children.Add(child);
    }

    public void RemoveFish(object fishKept)
    {
        int index = IndexOf(fishKept);
        if (index < 0)
        {
            return;
        }
        SchoolChild child = _children[index];
        _children.RemoveAt(index);
        if (child)
        {
            Destroy(child.gameObject);
        }
    }

    public void RemoveAllFish()
    {
        foreach (SchoolChild child in _children)
        {
            if (child)
            {
                Destroy(child.gameObject);
            }
        }
        _children.Clear();
    }

    public int GetSchoolSize()
    {
        return _children.Count;
    }

    public SchoolChild GetFirstFish()
    {
        return _children.Count > 0 ? _children[0] : null;
    }

    public SchoolChild GetFish(object fishKept)
    {
        int index = IndexOf(fishKept);
        return index < 0 ? null : _children[index];
    }

    public SchoolChild GetNextFish(object fishKept)
    {
        if (_children.Count == 0)
        {
            return null;
        }
        int index = IndexOf(fishKept);
        return _children[(index + 1) % _children.Count];
    }

    public SchoolChild GetPreviousFish(object fishKept)
    {
        if (_children.Count == 0)
        {
            return null;
        }
        int index = IndexOf(fishKept);
        if (index < 0)
        {
            return _children[0];
        }
        return _children[(index - 1 + _children.Count) % _children.Count];
    }

    private int IndexOf(object fishKept)
    {
        for (int i = 0; i < _children.Count; i++)
        {
            if (ReferenceEquals((object)_children[i].FishKept, fishKept))
            {
                return i;
            }
        }
        return -1;
    }
}
