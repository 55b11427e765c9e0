/*
 * Coordinates a fish's animation components. Initialize links the Fish to the swim and pull
 * animators and enters SWIM. ChangeAnimation switches states, sets fish.isTryingBait and the
 * mouth's enabled flag. SwimAnimationUpdate, called from outside each frame, either schedules
 * Squirm coroutines while the fish is watched or in the net, or eases the look rotation and feeds
 * it to the swim animator's turn angle. Squirm ramps the swim animator's currentWatchFishSpeed up,
 * plays a sound and splash, holds, then ramps it down.
 */
using BitStrap;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishAnimationController : MonoBehaviour
{
    public enum AnimType
    {
        SWIM,
        PULL,
        WATCH,
        TRYING_BAIT,
        NONE
    }

    public List<FishPartAnimParent> fishWatchAnims = new List<FishPartAnimParent>();
    public List<FishPartAnim> fishWatchAnimParts = new List<FishPartAnim>();
    public FishAnimSwim fishAnimSwim;
    public FishAnimSwim fishAnimPull;
    public FishPartAnim mouth;

    [ReadOnly]
    public AnimType currentAnimType = AnimType.NONE;
    [ReadOnly]
    public float squirmTimer;
    [HideInInspector]
    public Fish fish;
    [HideInInspector]
    public Animator animator;

    private void Awake()
    {
    }

    /// <summary>
    /// Requires a Fish on the same object with a modelRig that has an Animator.
    /// </summary>
    public void Initialize()
    {
        fish = GetComponent<Fish>();
        animator = fish.modelRig.GetComponent<Animator>();

        if (fishAnimSwim)
            fishAnimSwim.fish = fish;
        if (fishAnimPull)
            fishAnimPull.fish = fish;

        // Cleared first so the equality guard in ChangeAnimation does not skip entering SWIM.
        currentAnimType = AnimType.NONE;
        ChangeAnimation(AnimType.SWIM);
    }

    /// <summary>
    /// Each switch re-enables swim, disables pull and the first watch animation, then applies the
    /// new state's flags.
    /// </summary>
    public void ChangeAnimation(AnimType animType)
    {
        if (currentAnimType == animType)
            return;

        if (fishAnimSwim)
            fishAnimSwim.TurnOn(true);
        if (fishAnimPull)
            fishAnimPull.TurnOn(false);

        if (fishWatchAnims.Count > 0)
        {
            fishWatchAnims[0].enabled = false;
        }

        fish.isTryingBait = (animType == FishAnimationController.AnimType.TRYING_BAIT);

        StartWatchFish(animType == AnimType.WATCH);

        if (mouth)
        {
            // Applied after StartWatchFish, so this decides the mouth's final enabled state.
            mouth.enabled = animType == AnimType.WATCH || animType == FishAnimationController.AnimType.TRYING_BAIT ? true : false;
        }
        else
            Debug.LogError("No mouth in fish :" + name);

        // Actualizamos animación
       currentAnimType = animType;
    }

    public void SwimAnimationUpdate()
    {
        if (this.fish == null)
        {
            // Lazily initializes when called before Initialize.
            this.Initialize();
        }

        if (fish.isWatchingFish || fish.isInNetArea)
        {
            squirmTimer -= Time.deltaTime;
            if (squirmTimer <= 0)
            {
                // Watched fish squirm every 3–10 s with strength 0.2–0.3 times fish.Strength; in
                // the net every 7–12 s with strength 2–3.
                float strength = UnityEngine.Random.Range(0.2f, 0.3f);
                if (fish.isWatchingFish)
                {
                    squirmTimer = Random.Range(3f, 10);
                    strength *= fish.Strength;
                }
                else
                {
                    squirmTimer = Random.Range(7f, 12);
                    strength *= 10;
                }

                StartCoroutine(this.fish.animController.Squirm(strength));
            }
            // Skips turning while watched or in the net.
            return;
        }

        if (!fish.bt.enabled)
            return;

        if (fishAnimSwim)
        {
            // The target yaw is normalized to −180..180, clamped to ±fishMaxAngle, then approached
            // at 250°/s when fighting or 160°/s otherwise.
            float angle = Utilities.GetAngle180Range(fish.targetLookRotation.y);
            angle = Mathf.Clamp(angle, -fish.fishMaxAngle, fish.fishMaxAngle);

            if (fish.isFighting)
            {
                angle = Mathf.MoveTowards(fish.currentLookRotation.y, angle, 250 * Time.deltaTime);
            }
            else
            {
                angle = Mathf.MoveTowards(fish.currentLookRotation.y, angle, 160 * Time.deltaTime);
            }

            if (Mathf.Abs(angle) < 0.5f)
                angle = 0;

            fish.currentLookRotation.y = angle;

            // Scaled by 4, so a 2° look angle already passes the swim animator's 5° turn
            // threshold.
            fishAnimSwim.SetRotationAngle(angle * 4);
        }
    }

    /// <summary>
    /// Ramps currentWatchFishSpeed 0→1 over 1 s, splashes, holds for strength seconds, then ramps
    /// it back to 0.
    /// </summary>
    public IEnumerator Squirm(float strength)
    {
        var duration0 = 1f;
        LeanTween.value(0, 1, duration0).setOnUpdate(val =>
        {
            if (fish.isWatchingFish)
            {
                fishAnimSwim.currentWatchFishSpeed = val;
            }
            else if (fish.isInNetArea)
            {
                fishAnimSwim.currentWatchFishSpeed = val;
            }
            else if (fish.isFighting)
            {
            }
        });

        // Size-scaled value: a fish of length 2.55 maps to 0.5 between 0.1 and 5, giving 0.75.
        AudioController.Play("SplashFish_01", Mathf.Lerp(0.5f, 1f, Mathf.InverseLerp(0.1f, 5, fish.Length)), 0f, 0f);

        yield return new WaitForSeconds(duration0);

        if (fish.isWatchingFish && fish.fishingPlayer.currentWatchStyle != Fish.WatchStyle.HANDS)
        {
            fish.fishingPlayer.WaterSplash(strength * 1f, 1f);
        }
        else if (fish.isInNetArea)
        {
        }

        if (fish.isInNetArea && !fish.isWatchingFish)
            fish.particleSwim.Play();

        yield return new WaitForSeconds(strength * 1f);


        LeanTween.value(1f, 0, duration0).setOnUpdate(val =>
        {
            if (fish.isWatchingFish)
            {
                fishAnimSwim.currentWatchFishSpeed = val;
            }
            else if (fish.isInNetArea)
            {
                fishAnimSwim.currentWatchFishSpeed = val;
            }
            else if (fish.isFighting)
            {
            }
        });

        // Stopped when the ramp-down starts, not when it ends.
        fish.particleSwim.Stop();
    }


    [Button]
    public void ToggleMouth()
    {
        OpenMouth(Random.Range(0, 2) > 0 ? true : false);
    }

    public void OpenMouth(bool open)
    {
        if (mouth == null)
            return;

        mouth.SetStartValue(open);
    }

    /// <summary>
    /// Closes the mouth, resets its timer and zeroes the watch speed so the watch multiplier starts
    /// at its low end.
    /// </summary>
    public void StartWatchFish(bool animate = true)
    {
        if (mouth == null)
        {
            return;
        }
        OpenMouth(false);

        mouth.Reset();
        mouth.enabled = animate;

        foreach (var partAnim in fishWatchAnimParts)
        {
            if (partAnim != null)
            {
                partAnim.enabled = (animate && fish.watchStyle == Fish.WatchStyle.HANDS) ? true : false;

                partAnim.enabled = false;
            }

        }
        fishAnimSwim.currentWatchFishSpeed = 0f;
    }
}
