/*
 * Animates a fish's body as a chain of transforms in a procedural swim wiggle. Each frame, Update
 * picks a speed from the fish's state. It then advances each part's ping-pong timer, turns that
 * timer through a shared curve into a symmetric angle or offset, scales it by a state-dependent
 * multiplier, and writes the result to the part's local rotation or position. When the turn angle
 * is large and the state allows turning, parts hold a bent turn pose instead. During fights,
 * CalculateFigthSpeed and FightSquirm retune force and speed through LeanTween, and a separate
 * up/down tween rocks a parent transform. ResetEditor seeds the timers so each part lags the one
 * before it.
 */
using UnityEngine;
using System.Collections.Generic;
using BitStrap;
using System;

public class FishAnimSwim : MonoBehaviour {

    [Serializable]
    public class FishAnimSwimPart
    {
        public Transform target;
        public float offset = 0f;

        [Space(10)]
        public bool updatePosition = false;
        /// <summary>
        /// When set, position is written on the first animated frame only, then updatePosition is
        /// cleared.
        /// </summary>
        public bool updatePositionOnce = false;
        [HideInInspector]
        public bool positionUpdated = false;
        public float swimFastPos = 0f;
        public float offsetPos = 0f;

        [Space(10)]
        public float timeOffset = 0f;
        [ReadOnly]
        public float timer;

        public Vector3 vectorZ = Vector3.forward;
        public Vector3 posOffset = Vector3.zero;

        [Space(10)]
        public bool updateTurnAroundRot = true;
        /// <summary>
        /// Bend in degrees applied at a full turn, scaled by the clamped turn angle.
        /// </summary>
        public float turnAroundRot = 30f;

        [Space(10)]
        public bool updateRotation = true;
        public float swimFastRot = 15f;

        [ReadOnly]
        public float direction = 1.0f;
    }

    /// <summary>
    /// Signed turn angle, set through SetRotationAngle; above 5 in magnitude it counts as turning.
    /// </summary>
    public float currentAngle = 0f;
    [ReadOnly]
    public float rotationTimer = 0;
    [ReadOnly]
    public bool isRotating = false;
    public bool useXAxisForSwim = false;
    public Vector2 speed = new Vector2(1f, 5f);
    public float currentSpeed;
    [ReadOnly]
    public float currentWatchFishSpeed;
    /// <summary>
    /// Fight force in 0..1; it picks the fight amplitude multiplier and is tweened by
    /// CalculateFigthSpeed and FightSquirm.
    /// </summary>
    public float currentAnimForce = 1f;
    public Vector2 speedAnimFactor = new Vector2(1f, 0.1f);
    /// <summary>
    /// Overwritten in Start from speedAnimFactor, so the inspector value has no effect at runtime.
    /// </summary>
    public Vector2 speedFightFactor = new Vector2(2, 2);
    public Vector2 speedWatchFactor = new Vector2(.01f, .01f);
    public Vector2 speedWatchHandsFactor = new Vector2(.01f, .01f);
    Vector2 speedNetFactor = new Vector2(1.3f, 0.35f);
    public float speedTryingBaitFactor = 0.1f;

    [ReadOnly]
    public float fightSpeedTimer;

    public List<FishAnimSwimPart> animParts = new List<FishAnimSwimPart>();

    [HideInInspector]
    public Fish fish;

    [ReadOnly]
    public bool isTurnedOn;

    /// <summary>
    /// Kept across frames because the bait states ease it toward a target rather than set it
    /// outright.
    /// </summary>
    [ReadOnly]
    public float prevValueMultiplier;

    [ReadOnly]
    Vector3 tempRotation = Vector3.zero;
    [ReadOnly]
    Vector3 tempPosition = Vector3.zero;

    float duration = 1f;
    [ReadOnly]
    public float currentDuration = 1f;
    public AnimationCurve curve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    [Header("Up/Down Anim")]
    LTDescr upDownTween;
    public Transform upDownTransform;
    public Vector3 upDownAxisRotation = Vector3.forward;
    public float upDownMaxRotation = 10f;
    public float upDownMaxSpeed = 0.2f;
    public float upDownMoveMultiplier = 0f;
    public float upDownCurrentStrength = 0f;

    void Start()
    {
        // With the default speedAnimFactor of (1, 0.1), this gives a fight factor of (1.7, 0.5).
        speedFightFactor.x = speedAnimFactor.x * 1.7f;
        speedFightFactor.y = speedAnimFactor.y * 5f;

        if (upDownTransform == null && animParts.Count > 0 && animParts[0].target)
        {
            // Falls back to the parent of the first part's target so the up/down tween has a
            // transform to drive.
            upDownTransform = animParts[0].target.parent;
        }

        // Zeroes the turn angle and seeds the part timers before the first Update.
        Reset();
    }

    /// <summary>
    /// Counts down fightSpeedTimer and, on expiry, either squirms (10% chance) or schedules the
    /// next change 1–5 s out.
    /// </summary>
    public void CalculateFigthSpeed()
    {
        fightSpeedTimer -= Time.deltaTime;
        if (fightSpeedTimer <= 0)
        {
            bool squirm = UnityEngine.Random.value < 0.1f;

            if (squirm)
            {
                this.FightSquirm();
                upDownCurrentStrength = 2f;
            }
            else
            {
                fightSpeedTimer = UnityEngine.Random.Range(1f, 5f);
                var value = 1f;
                // Alternates force: a high current force draws a low target and a low force draws
                // a high one, so fights pulse.
                if (currentAnimForce > 0.5f)
                {
                    value = UnityEngine.Random.Range(0f, 0.4f);
                }
                else
                {
                    value = UnityEngine.Random.Range(0.6f, 1f);
                }
                // Tired fish fight weaker; at durability ratio 0.5 the factor is 0.75, so a target
                // of 0.4 becomes 0.3.
                value *= Mathf.Lerp(0.5f, 1f, this.fish.DurabilityCurrentRatio);


                LeanTween.value(currentAnimForce, value, 0.5f).setOnUpdate((float val) =>
                {
                    // Maps force to speed between 0.6 and 1.2 of speed.y; with speed.y 5 and val
                    // 0.3 this gives 3.9.
                    currentSpeed = Mathf.Lerp(speed.y * 0.6f, speed.y * 1.2f, val);
                    currentAnimForce = val;
                });

                // Reads the force before the 0.5 s tween has moved, so the strength follows the
                // previous force.
                upDownCurrentStrength = currentAnimForce * UnityEngine.Random.Range(0.8f, 1.2f);
            }
        }
    }
    void Update()
    {
        // While paused with a fish attached, nothing is animated.
        if (Time.timeScale == 0 && fish)
        {
            return;
        }

        if (fish)
        {
            // The up/down rocking runs only while the fish is fighting and jerked and in none of
            // the watch, net or bait states.
            if (!fish.isFighting || !fish.isJerked || fish.isWatchingFish || fish.isInNetArea || fish.isTryingBait)
            {
                if (upDownTween != null)
                {
                    StopUpDownAnim();
                }
            }
        }


        // Branch order matters: bait states win over fighting, and an enabled, calm fish scales
        // speed by its own speed ratio.
        if (!fish)
        {
            currentSpeed = speed.x;
        }
        else if (fish.isTryingBait || fish.isNearBait)
        {
            // baits speed...
            currentSpeed = speed.x;
        }
        else if (fish.isFighting && !fish.isWatchingFish && !fish.isInNetArea)
        {
            // currentSpeed is set by the tween started inside, not on this frame.
            CalculateFigthSpeed();
        }
        else if (!fish.enabled)
        {
            // stay still
            currentSpeed = speed. y;
        }
        else
        {
            Vector2 fishSpeed = new Vector2(speed.x, speed.y);

            // speed fish...
            currentSpeed = Mathf.Lerp(fishSpeed.x, fishSpeed.y, fish.currentSpeed / fish.fishSpeed.y);
        }

        FishAnimSwimPart animPart = null;


        // Fixed at 1 every frame, so part timers run over 0..1.
        currentDuration = 1f;

        var wasRotating = isRotating;
        isRotating = Mathf.Abs(currentAngle) > 5;

        // if rotating, avoid fish movement
        if (fish && (fish.isWatchingFish || fish.isInNetArea || fish.isTryingBait || fish.isJumping || fish.isReleasing))
        {
            // These states never show the turn pose, so the wiggle keeps running while they last.
            isRotating = false;
        }
        else if (fish && fish.isFighting)
        {
            isRotating = false;
        }

        if (isRotating && fish)
        {
            // Starts a short delay when turning begins, during which the wiggle continues.
            if (!wasRotating)
            {
                rotationTimer = fish.isFighting ? 0.2f : 0.1f;
            }

            if (rotationTimer > 0)
            {
                rotationTimer -= Time.deltaTime;
            }
        }

        if (GameController.Instance && !GameController.Instance.useFishRotationDuringFight)
        {
            // With fight rotation disabled in GameController, the delay is dropped and the turn
            // pose applies as soon as turning starts.
            rotationTimer = 0;
        }

        for (int i = 0; i < animParts.Count; i++)
        {
            if (animParts[i].target == null) {
                continue;
            }

            animPart = animParts[i];
            tempRotation = animPart.target.localEulerAngles;
            tempPosition = animPart.target.localPosition;

            // Turns updatePositionOnce into a single frame of position writes through
            // positionUpdated.
            if (animPart.positionUpdated && animPart.updatePositionOnce)
            {
                animPart.updatePosition = false;
            }
            else if (animPart.updatePositionOnce && !animPart.positionUpdated)
            {
                animPart.updatePosition = true;
                animPart.positionUpdated = true;
            }

            if (isRotating && rotationTimer <= 0)
            {
                if (animPart.updateTurnAroundRot)
                {
                    // At a turn angle of 90 and turnAroundRot 30, the y angle becomes offset − 15;
                    // the clamp caps it at ±turnAroundRot.
                    tempRotation.y = animPart.offset + animPart.turnAroundRot * Mathf.Clamp(-currentAngle / 180, -1, 1);
                    animPart.target.localEulerAngles = tempRotation;
                }
            }
            else
            {
                // Uses unscaled time, so the wiggle speed ignores Time.timeScale; currentSpeed
                // sets the cycle rate.
                animPart.timer += animPart.direction * Time.unscaledDeltaTime * currentSpeed;

                if (animPart.timer > currentDuration && animPart.direction > 0 ||
                    animPart.timer < 0 && animPart.direction < 0
                    )
                {
                    // Past either end, the timer is passed to Utilities.PingPongValue over
                    // 0..currentDuration and the direction flips.
                    animPart.timer = Utilities.PingPongValue(animPart.timer, 0, currentDuration);
                    animPart.direction *= -1;
                }
                float t = curve.Evaluate(animPart.timer / currentDuration);
                float targetValue = 0f;

                if (animPart.updateRotation)
                {
                    targetValue = Mathf.Lerp(-animPart.swimFastRot, animPart.swimFastRot, t);
                }

                if (animPart.updatePosition)
                {
                    // If both flags are set, this overwrites the rotation value, so both use the
                    // position amplitude.
                    targetValue = Mathf.Lerp(-animPart.swimFastPos, animPart.swimFastPos, t);
                }

                if (!fish)
                {
                    // Detached objects tagged BAIT use the slow watch factors, chosen by whether
                    // the underwater camera is on.
                    if (MultiTagsHelperMethods.HasTag(this.gameObject, "BAIT"))
                    {
                        if (GameController.Instance)
                        {
                            if (GameController.Instance.fishingPlayer.underwaterCamera.isTurnedOn)
                            {
                                prevValueMultiplier = speedWatchFactor.x;
                            }
                            else
                            {
                                prevValueMultiplier = speedWatchFactor.y;
                            }
                        }
                        else
                            prevValueMultiplier = speedWatchFactor.y;
                    }
                    else
                        prevValueMultiplier = Mathf.Lerp(speedAnimFactor.y, speedAnimFactor.x, 0.4f);
                }
                else if (fish.isWatchingFish && fish.watchStyle == Fish.WatchStyle.HOOK_LIGHT)
                {
                    // currentWatchFishSpeed is ramped 0→1→0 by the controller's Squirm, so watch
                    // wiggles swell during a squirm.
                    prevValueMultiplier = Mathf.Lerp(speedWatchFactor.y, speedWatchFactor.x, currentWatchFishSpeed);
                }
                else if (fish.isWatchingFish)
                {
                    prevValueMultiplier = Mathf.Lerp(speedWatchHandsFactor.y, speedWatchHandsFactor.x, currentWatchFishSpeed);
                }
                else if (fish.isInNetArea)
                {
                    prevValueMultiplier = Mathf.Lerp(speedNetFactor.y * 0.2f, speedNetFactor.x * 0.2f, currentWatchFishSpeed);
                }
                else if (fish.isOnGround)
                {
                    prevValueMultiplier = Mathf.Lerp(speedNetFactor.y * 0.2f, speedNetFactor.x * 0.2f, currentWatchFishSpeed);
                }
                else if (fish.isTryingBait)
                {
                    // Eases toward 0.04 at 0.5 per second instead of jumping, avoiding a pop when
                    // the fish starts trying the bait.
                    prevValueMultiplier = Mathf.MoveTowards(prevValueMultiplier, 0.04f, Time.deltaTime * 0.5f);
                }
                else if (fish.isNearBait)
                {
                    prevValueMultiplier = Mathf.MoveTowards(prevValueMultiplier, 0.1f, Time.deltaTime * 0.1f);
                }
                else if (fish.isFighting)
                {
                    prevValueMultiplier = Mathf.Lerp(speedFightFactor.y, speedFightFactor.x, currentAnimForce);
                }
                else
                {
                    // normal speed value...
                    prevValueMultiplier = Mathf.Lerp(speedAnimFactor.y, speedAnimFactor.x, 1f - currentSpeed / speed.y);
                }

                targetValue *= prevValueMultiplier;

                if (fish && fish.isWatchingFish && fish.watchStyle == Fish.WatchStyle.HANDS && i >= animParts.Count - 2)
                {
                    // When held in hands, the last two parts (the tail end of the list) swing ten
                    // times wider.
                    targetValue *= 10f;
                }

                if (animPart.updateRotation)
                {
                    if (useXAxisForSwim)
                    {
                        // The x axis serves rigs whose swim bend is about local x; otherwise y is
                        // used.
                        tempRotation.x = animPart.offset + targetValue;
                    }
                    else
                    {
                        tempRotation.y = animPart.offset + targetValue;
                    }
                    animPart.target.localEulerAngles = tempRotation;
                }

                if(animPart.updatePosition)
                {
                    // Offsets along vectorZ from posOffset, with offsetPos as the rest point.
                    tempPosition = animPart.posOffset + animPart.vectorZ * (animPart.offsetPos + targetValue);
                    animPart.target.localPosition = tempPosition;
                }
            }
        }
    }

    // sets the rotarion angle between -180 and 180
    public void SetRotationAngle(float angle)
    {
        currentAngle = angle;
    }

    /// <summary>
    /// Pushes the fish into a burst: full force within 0.2 s, 1.5× top speed, and the next fight
    /// decision 1.5–2.5 s later.
    /// </summary>
    public void FightSquirm()
    {
        fightSpeedTimer = UnityEngine.Random.Range(1.5f, 2.5f);
        LeanTween.value(currentAnimForce, 1f, 0.2f).setOnUpdate((float value) =>
        {
            currentAnimForce = value;
        });

        currentSpeed = speed.y * 1.5f;
    }
    public void Reset()
    {
        SetRotationAngle(0);
        ResetEditor();
    }

    /// <summary>
    /// Disabling the component stops Update, freezing the parts in their current pose.
    /// </summary>
    public void TurnOn(bool turnOn)
    {
        if (this.enabled == turnOn)
            return;

        this.enabled = turnOn;
    }

    [Button]
    public void ResetEditor()
    {
        FishAnimSwimPart animPart = null;
        for (int i = 0; i < animParts.Count; i++)
        {
            if (animParts[i].target == null)
            {
                continue;
            }
            animPart = animParts[i];

            if (i == 0)
            {
                animPart.timer = animPart.timeOffset;
                animPart.direction = 1;
            }
            else
            {
                // With the previous part at 0.1 moving forward and a timeOffset of 0.3, this gives
                // −0.2, which is folded back and reversed.
                animPart.timer = animParts[i - 1].timer + -animPart.timeOffset * animParts[i - 1].direction;
                animPart.direction = animParts[i - 1].direction;

                if (animPart.timer < 0 || animPart.timer > 1)
                {
                    animPart.timer = Utilities.PingPongValue(animPart.timer, 0, 1);
                    animPart.direction *= -1;
                }
            }

            if(animPart.updateRotation)
            {
                // Shares the tempRotation field with Update; this resets only y to the rest
                // offset.
                tempRotation = animPart.target.localEulerAngles;
                tempRotation.y = animPart.offset;
                animPart.target.localEulerAngles = tempRotation;
            }    

            if(animPart.updatePosition)
            {
                tempPosition = animPart.target.localPosition;
                tempPosition.z = animPart.offsetPos;
                animPart.target.localPosition = tempPosition;
            }
            
        }
    }

    [Button]
    public void SetTurnAroundEditor()
    {
        FishAnimSwimPart animPart = null;
        for (int i = 0; i < animParts.Count; i++)
        {
            if (animParts[i].target == null)
            {
                continue;
            }
            animPart = animParts[i];

            if (animPart.updateRotation)
            {
                tempRotation = animPart.target.localEulerAngles;
                tempRotation.y = animPart.offset + animPart.turnAroundRot;
                animPart.target.localEulerAngles = tempRotation;
            }
        }
    }
    
    [Button]
    public void StartUpDownAnim()
    {
        // Cancels any running tween first so two loops never write to the transform at once.
        if (upDownTween != null)
        {
            LeanTween.cancel(upDownTween.id);
            upDownTween = null;
        }

        Debug.Log("StartUpDownAnim");
        // Ping-pongs between ±upDownMaxRotation, one leg every upDownMaxSpeed seconds, scaled by
        // strength; at max 10 and strength 2 it swings ±20°.
        upDownTween = LeanTween.value(-upDownMaxRotation, upDownMaxRotation, upDownMaxSpeed).setLoopPingPong().setEaseInOutQuad().setOnUpdate((float value) =>
        {
            value *= upDownCurrentStrength;

            // Writes the value only on axes whose upDownAxisRotation component is non-zero and
            // keeps the others.
            upDownTransform.localEulerAngles = new Vector3(upDownAxisRotation.x != 0 ?  value : upDownTransform.localEulerAngles.x,
                                                                                            upDownAxisRotation.y != 0 ?  value : upDownTransform.localEulerAngles.y,
                                                                                                    upDownAxisRotation.z != 0 ? value : upDownTransform.localEulerAngles.z);

            // Also moves down as it rotates up, by upDownMoveMultiplier.
            upDownTransform.localPosition = new Vector3(upDownTransform.localPosition.x, -value * upDownMoveMultiplier, upDownTransform.localPosition.z);
        }).setOnComplete(()=>{});
    }

    [Button]
    public void StopUpDownAnim()
    {
        Debug.Log("StopUpDownAnim");
        // Zeroes only z rotation and y position, which assumes the rocking was set up on those
        // axes.
        upDownTransform.localEulerAngles = new Vector3(upDownTransform.localEulerAngles.x, upDownTransform.localEulerAngles.y, 0);
        upDownTransform.localPosition = new Vector3(upDownTransform.localPosition.x, 0, upDownTransform.localPosition.z);

        if (upDownTween != null)
        {
            LeanTween.cancel(upDownTween.id);
            upDownTween = null;
        }
    }

    [Button]
    public void MakeSound()
    {
        AudioController.Play("Fish_UnderwaterSquirm_01", transform);
    }

    public void FishTryingFeeder(bool turnOn)
    {
    }
}
