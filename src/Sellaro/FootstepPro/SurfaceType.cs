using UnityEngine;

namespace Sellaro.FootstepPro
{
    /// <summary>
    /// Shared asset asset describing a kind of ground; many surfaces can reference one instance.
    /// </summary>
    [System.Serializable]
    [ExecuteInEditMode]
    public class SurfaceType : ScriptableObject
    {
        /// <summary>
        /// Can this surface type have footsteps instantiated on it
        /// </summary>
        public bool AllowsFootprints
        {
            get
            {
                return _AllowsFootprints;
            }
        }

        /// <summary>
        /// Defaults to true, so a new surface type takes footprints unless turned off.
        /// </summary>
        [SerializeField]
        private bool _AllowsFootprints = true;
    }
}
