/*
 * Swings a transform's local rotation, or its local position when updatePosition is set, between
 * startRotation and finishRotation along a curve. With a FishPartAnimParent, it follows the
 * parent's timer, duration and multiplier so several parts move in step. Without one, it runs its
 * own ping-pong timer and picks a randomized period at each bounce. Axes switched off keep their
 * current values, and SetStartValue snaps the transform to either end.
 */
using BitStrap;
using UnityEngine;

public class FishPartAnim : MonoBehaviour
{
    public FishPartAnimParent fishPartAnimParent;
    [HideInInspector]
    public FishAnimationController fishAnimationController;
    
    public bool updatePosition = false;
    public float duration = 0.3f;
    public float durationShakeFactor = 0.15f;
    public Vector3 startRotation = Vector3.zero;
    public Vector3 finishRotation = Vector3.zero;
    public AnimationCurve curve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    [ReadOnly]
    public float currentDuration = 0.3f;
    [ReadOnly]
    public float timer;
    [ReadOnly]
    public float direction = 1.0f;
    public bool useMultiplier = true;
    public float multiplier = 1f;

    public bool updateInEditor = false;
    [Space(10)]
    public bool unscaledTime = true;

    public bool useX = true;
    public bool useY = true;
    public bool useZ = true;

    public float fakeValue = 0;

    double lastTime = 0;
    
    void Start()
    {
        // In edit mode, this runs only when updateInEditor is set.
        if (!Application.isPlaying && !updateInEditor)
            return;

        SetStartValue(true);
        currentDuration = duration;
    }

    void Update()
    {
        if (!Application.isPlaying && !updateInEditor)
            return;

        if (fishPartAnimParent != null)
        {
            // Freezes while the parent is disabled or has a zero duration, which also avoids
            // dividing by zero below.
            if (!fishPartAnimParent.enabled || fishPartAnimParent.currentDuration == 0)
                return;
        }

            
        Vector3 rot = Vector3.zero;

        if (fishPartAnimParent)
        {
            // The parent's multiplier scales the whole result, start included.
            rot = Vector3.Lerp(startRotation, finishRotation, curve.Evaluate(fishPartAnimParent.timer/fishPartAnimParent.currentDuration))  * (useMultiplier? fishPartAnimParent.currentMultiplier:1f);
        }
        else
        {
            if (Application.isPlaying)
            {
                // Frames longer than a second are skipped so a hitch does not jump the animation.
                if (Time.unscaledDeltaTime < 1f)
                {
                    if(unscaledTime)
                        timer += direction * Time.unscaledDeltaTime;
                    else
                        timer += direction * Time.deltaTime;
                }
            }

            // Here the multiplier scales only the finish vector, unlike the parent branch.
            rot = Vector3.Lerp(startRotation, finishRotation * (useMultiplier? multiplier:1f), curve.Evaluate(timer / currentDuration));

            if (timer > currentDuration && direction > 0 ||
           timer < 0 && direction < 0
           )
            {
                // Clamps to the end, reverses and draws a new period; with duration 0.3 and factor
                // 0.15 it lands in 0.255–0.345.
                timer = Mathf.Clamp(timer, 0, currentDuration);
                direction *= -1;
                currentDuration = duration + UnityEngine.Random.Range(-duration * durationShakeFactor, duration * durationShakeFactor);
            }
        }

        // Disabled axes copy the current value so other code can drive them.
        if (!useX)
            rot.x = updatePosition ? transform.localPosition.x : transform.localEulerAngles.x;
        if(!useY)
            rot.y = updatePosition ? transform.localPosition.y :  transform.localEulerAngles.y;
        if (!useZ)
            rot.z = updatePosition ? transform.localPosition.z : transform.localEulerAngles.z;

        if (updatePosition)
            transform.localPosition = rot;
        else
            transform.localEulerAngles = rot;
    }

    [Button]
    public void ResetRotation()
    {
        // Collapses the range to the current pose, which stops visible motion until the ends are
        // edited.
        startRotation = finishRotation = updatePosition ? transform.localPosition : transform.localEulerAngles;
    }

    public void Reset()
    {
        timer = 0f;
    }

    /// <summary>
    /// true snaps to startRotation and false to finishRotation, keeping the disabled axes.
    /// </summary>
    public void SetStartValue(bool start)
    {
        Vector3 rot = Vector3.zero;

        if (updatePosition)
        {
            rot = start ? startRotation : finishRotation;
        }
        else
        {
            rot = start ? startRotation : finishRotation;
        }

        if (!useX)
            rot.x = updatePosition ? transform.localPosition.x : transform.localEulerAngles.x;
        if (!useY)
            rot.y = updatePosition ? transform.localPosition.y : transform.localEulerAngles.y;
        if (!useZ)
            rot.z = updatePosition ? transform.localPosition.z : transform.localEulerAngles.z;

        if (updatePosition)
            transform.localPosition = rot;
        else
            transform.localEulerAngles = rot;
    }
}
