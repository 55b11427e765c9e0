/*
 * Maps surface types to footprint prefabs for one kind of foot. A Foot carries one of these as its
 * Type, and controllers look the prefab up through IFootstepController.GetPrefab.
 */
namespace Sellaro.FootstepPro
{
    using System.Collections.Generic;
    using UnityEngine;

    public class FootstepDataType : ScriptableObject
    {
        private void OnEnable()
        {
        }

        /// <summary>
        /// Gets a prefab for a given surface type
        /// </summary>
        /// <param name="surfaceType"></param>
        /// <returns></returns>
        public GameObject GetPrefab(SurfaceType surfaceType)
        {
            // List.Find returns the first match, so a duplicate SurfaceType entry is never
            // reached; an unmapped type yields null.
            Entry foundEntry = _Entries.Find(x => x.SurfaceType == surfaceType);
            if (foundEntry == null) return null;
            return foundEntry.FootPrefab;
        }

        [SerializeField]
        private List<Entry> _Entries = new List<Entry>();

        [System.Serializable]
        public class Entry
        {
            public SurfaceType SurfaceType;
            public GameObject FootPrefab;
        }
    }
}
