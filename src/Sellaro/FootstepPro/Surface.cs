using UnityEngine;

namespace Sellaro.FootstepPro
{
    /// <summary>
    /// Put on a collider's object to give it a surface type that the footprint controller reads.
    /// </summary>
    [AddComponentMenu("FootprintSystem/Surface")]
    public class Surface : MonoBehaviour
    {
        /// <summary>
        /// Retrieves the surface type for this object
        /// </summary>
        public SurfaceType Type
        {
            get 
            {
                return _SurfaceType;
            }
        }

        [SerializeField]
        private SurfaceType _SurfaceType;
    }
}
