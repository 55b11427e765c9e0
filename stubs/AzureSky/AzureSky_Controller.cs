// Stand-in for the AzureSky sky controller: time of day and sky curves held as values (no sky is drawn).
using System.Collections.Generic;
using UnityEngine;

public class AzureSky_Controller : MonoBehaviour
{
    public float TIME_of_DAY;
    public bool makeUpdate = true;
    public Transform SunShaftTransform;
    public Behaviour sunLightWaterEffects;
    public Behaviour moonLightWaterEffects;
    public List<AnimationCurve> AltitudeCurve = new List<AnimationCurve> { new AnimationCurve() };
    public List<AnimationCurve> LambdaCurveR = new List<AnimationCurve> { new AnimationCurve() };
    public List<AnimationCurve> LambdaCurveG = new List<AnimationCurve> { new AnimationCurve() };
    public List<AnimationCurve> LambdaCurveB = new List<AnimationCurve> { new AnimationCurve() };
}
