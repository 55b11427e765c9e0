// Stand-in for Volumetric Fog & Mist's VolumetricFogPosT camera component: no fog is drawn.
using UnityEngine;

namespace VolumetricFogAndMist
{
    public class VolumetricFogPosT : MonoBehaviour
    {
    }
}
