// Stand-in for the CurvedUI types the game references but src/CurvedUI does not hold: settings, vertex effect, input module statics.
using UnityEngine;

namespace CurvedUI
{
    public class CurvedUISettings : MonoBehaviour
    {
    }

    public class CurvedUIVertexEffect : MonoBehaviour
    {
    }

    public class CurvedUIInputModule : MonoBehaviour
    {
        public static Ray CustomControllerRay { get; set; }
        public static bool CustomControllerButtonState { get; set; }
    }
}
