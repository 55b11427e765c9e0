// Stand-in for Unity Standard Assets' image effects used by the game (Bloom, SunShafts, DepthOfField): settings holders, nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Bloom : MonoBehaviour
    {
        public float bloomIntensity;
    }

    public class SunShafts : MonoBehaviour
    {
        public Transform sunTransform;
    }

    public class DepthOfField : MonoBehaviour
    {
    }
}
