// Stand-in for LeanTween's LeanTweenType easing enum, with this stand-in's own easing formulas.
using UnityEngine;

/// <summary>
/// This stub has only some of LeanTween's members: values such as easeInQuart, easeInBounce,
/// easeSpring and punch are missing, and so are the loop types once, clamp and pingPong. The
/// numeric values therefore differ from the library's.
/// </summary>
public enum LeanTweenType
{
    notUsed, linear,
    easeInQuad, easeOutQuad, easeInOutQuad,
    easeInCubic, easeOutCubic, easeInOutCubic,
    easeInSine, easeOutSine, easeInOutSine,
    easeInBack, easeOutBack, easeInOutBack,
    easeInElastic, easeOutElastic, easeInOutElastic,
    easeShake
}

internal static class LTEase
{
    const float Back = 1.70158f;

    // Maps linear progress t (0..1) to eased progress. easeShake swings out, back through the start
    // to the opposite side and home again, so a shake always ends where it began.
    public static float Apply(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return t * (2f - t);
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutCubic: { float u = 1f - t; return 1f - u * u * u; }
            case LeanTweenType.easeInOutCubic: { float u = 1f - t; return t < 0.5f ? 4f * t * t * t : 1f - 4f * u * u * u; }
            case LeanTweenType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
            case LeanTweenType.easeOutSine: return Mathf.Sin(t * Mathf.PI * 0.5f);
            case LeanTweenType.easeInOutSine: return 0.5f - 0.5f * Mathf.Cos(t * Mathf.PI);
            case LeanTweenType.easeInBack: return t * t * ((Back + 1f) * t - Back);
            case LeanTweenType.easeOutBack: { float u = t - 1f; return 1f + u * u * ((Back + 1f) * u + Back); }
            case LeanTweenType.easeInOutBack:
            {
                float s = Back * 1.525f;
                if (t < 0.5f)
                    return 2f * t * t * ((s + 1f) * 2f * t - s);
                float u = 2f * t - 2f;
                return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
            }
            case LeanTweenType.easeInElastic: return t <= 0f || t >= 1f ? t : -Mathf.Pow(2f, 10f * t - 10f) * Mathf.Sin((10f * t - 10.75f) * (2f * Mathf.PI / 3f));
            case LeanTweenType.easeOutElastic: return t <= 0f || t >= 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((10f * t - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
            case LeanTweenType.easeInOutElastic:
            {
                if (t <= 0f || t >= 1f)
                    return t;
                float w = 2f * Mathf.PI / 4.5f;
                return t < 0.5f
                    ? -0.5f * Mathf.Pow(2f, 20f * t - 10f) * Mathf.Sin((20f * t - 11.125f) * w)
                    : 0.5f * Mathf.Pow(2f, -20f * t + 10f) * Mathf.Sin((20f * t - 11.125f) * w) + 1f;
            }
            case LeanTweenType.easeShake: return Mathf.Sin(t * 2f * Mathf.PI);
            default: return t;
        }
    }
}
