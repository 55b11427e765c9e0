// Stand-in for uNature's foliage system: grass density/fade holders, grass maps and the camera seeker (nothing is drawn).
using System.Collections.Generic;
using UnityEngine;

namespace uNature.Core.FoliageClasses
{
    public class FoliageCore_MainManager : MonoBehaviour
    {
        public static FoliageCore_MainManager instance { get; private set; }

        public float density = 1f;
        public int globalFadeDistance = 100;

        private void Awake()
        {
            instance = this;
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }

    public class FoliageManagerInstance : MonoBehaviour
    {
        public List<FoliageGrassMap> _serializedGrassMaps = new List<FoliageGrassMap>();
    }

    [System.Serializable]
    public class FoliageGrassMap
    {
        public int prototypeID;
        public int mapWidth;

        public void Resize(int newSize)
        {
            mapWidth = newSize;
        }
    }
}

namespace uNature.Core.Seekers
{
    public class UNSeeker : MonoBehaviour
    {
    }
}

namespace uNature.Core.Utility
{
    // The game imports this namespace but uses none of its helpers.
    public static class UNUtility
    {
    }
}
