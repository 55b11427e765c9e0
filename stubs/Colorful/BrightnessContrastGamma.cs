// Stand-in for Colorful FX's BrightnessContrastGamma camera effect: the three settings are held, nothing is rendered.
using UnityEngine;

namespace Colorful
{
    public class BrightnessContrastGamma : MonoBehaviour
    {
        public float Brightness;
        public float Contrast;
        public float Gamma = 1f;
    }
}
