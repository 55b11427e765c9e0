/*
 * Drives a bait's procedural wobble. UpdateAnimation scales every step by Time.deltaTime, so it
 * expects one call per frame. On each call it measures how far the bait moved since its previous
 * position and checks whether the player is reeling in or the boat keeps moving forward. From that
 * it picks a target speed for each AnimPart through SetAnimationSpeed, eases the current speed
 * toward it, and rotates the part either freely or back and forth within maxRotation. Awake must
 * run first, because it caches start angles, joints and the first animated transform that carries
 * a Rigidbody. The MovingPart list is driven separately through joint drives, kinematic state and
 * FixHooks, while a coroutine flips forceDir, which AddSwimForce uses as the sign of a sideways
 * push.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BitStrap;

public class BaitAnimation : MonoBehaviour {
    /// <summary>
    /// A physics-driven piece of the bait; Awake reads the joint from the rigidbody's object, so
    /// every entry needs its rigidbody assigned.
    /// </summary>
    [System.Serializable]
    public class MovingPart {
        public Rigidbody rigidbody;

        [ReadOnly]
        public ConfigurableJoint configurableJoint;

        public Vector3 startPosition = Vector3.zero;
        /// <summary>
        /// Local Euler angles that ResetMovingParts writes back to the rigidbody's transform.
        /// </summary>
        public Vector3 startRotation = Vector3.zero;
    }
    /// <summary>
    /// One rotating transform of the bait; SetAnimationSpeed chooses animationTargetSpeed and
    /// UpdateAnimation eases animationCurrentSpeed toward it.
    /// </summary>
    [System.Serializable]
    public class AnimPart {
        [Space(10)]
        public Transform animationParent;
        [ReadOnly]
        public float animationTargetSpeed;
        [ReadOnly]
        public float animationCurrentSpeed;
        /// <summary>
        /// Target speed used when the bait moves on water without reeling, the -1 case of
        /// SetAnimationSpeed.
        /// </summary>
        public float idleSpeed;
        /// <summary>
        /// Pulls each oscillating axis toward 0 at resetSpeed degrees per second whenever the bait
        /// is not being reeled and the boat is not moving forward.
        /// </summary>
        public bool resetInIdle;
        /// <summary>
        /// Holds axes whose animationDir component is 0 at the angles cached in Awake; this applies
        /// only when maxRotation is positive.
        /// </summary>
        public bool fixRotation;
        /// <summary>
        /// When false, UpdateAnimation skips the part entirely.
        /// </summary>
        public bool update = true;
        /// <summary>
        /// A positive value makes each axis with a nonzero direction swing between -maxRotation and
        /// +maxRotation degrees; zero or less lets the transform spin freely along animationDir.
        /// </summary>
        public float maxRotation = -1f;
        /// <summary>
        /// Target speed range while reeling: x is used for the slowest detected movement and y for
        /// fast movement.
        /// </summary>
        public Vector2 animationMinMaxSpeed = new Vector2(300, 2000);
        [ReadOnly]
        public Vector3 startEulerAngles = Vector3.zero;
        /// <summary>
        /// Per-axis direction and weight; in oscillation mode its sign flips at each bound, so the
        /// stored value changes at runtime.
        /// </summary>
        public Vector3 animationDir = Vector3.zero;
        /// <summary>
        /// UpdateAnimation only checks whether this is positive: if so, while reeling, each
        /// oscillating axis restarts from 0 with direction +1 on every frame.
        /// </summary>
        public float idleMaxRotation = -1;
    }

    /// <summary>
    /// First animated transform that has a Rigidbody, found in Awake; it stays null if no part has
    /// one.
    /// </summary>
    [ReadOnly]
    public Transform baitAnimationParent;
    public bool useTargetXRotation;
    public float targetXrotation;
    public bool useTargetYRotation;
    public float targetYrotation;
    public bool useTargetZRotation;
    public float targetZrotation;
    [Space(10)]
    public bool useIdleXRotation;
    public float idleXrotation;
    public bool useIdleYRotation;
    public float idleYrotation;
    public bool useIdleZRotation;
    public float idleZrotation;

    /// <summary>
    /// Handle of the running SwimForce coroutine, so StartSwimForceCoroutine can stop it before
    /// starting another.
    /// </summary>
    [ReadOnly]
    public Coroutine forceCoroutine;

    /// <summary>
    /// Taken from the same GameObject in Awake; UpdateAnimation reads its positions, water state
    /// and player references through it.
    /// </summary>
    [HideInInspector]
    public Bait bait;
    [Space(10)]
    public List<MovingPart> movingParts = new List<MovingPart>();
    [Space(10)]
    public List<AnimPart> animParts = new List<AnimPart>();

    public Vector3 baitAnimationParentStartPos = Vector3.zero;
    public Vector3 baitAnimationParentStartRot = Vector3.zero;

    [Space(10)]
    public float resetSpeed = 360;
    public AnimationCurve animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    [Space(10)]
    public Vector2 forceStrength = Vector2.zero;
    /// <summary>
    /// Wait range between direction flips in SwimForce: x applies at full reel speed and y at reel
    /// speed 0.
    /// </summary>
    public Vector2 forceDelay = Vector2.zero;
    public Vector3 forceDirection = Vector3.zero;

    [ReadOnly]
    public float forceDir = 1;

    /// <summary>
    /// Caches start angles, joints and the physics-driven transform that UpdateAnimation,
    /// SetMovingPartsPhysics and FixHooks rely on.
    /// </summary>
    void Awake() {
        bait = GetComponent<Bait>();

        for (int i = 0; i < animParts.Count; i++) {
            if (animParts[i].animationParent) {
                animParts[i].startEulerAngles =animParts[i].animationParent.transform.localEulerAngles;
            } else {
                // A part without an animationParent has no start angles to cache, so it is
                // skipped.
                continue;
            }
        }

        // A rigidbody without a ConfigurableJoint leaves this field null; FixHooks skips such
        // parts.
        for (int i = 0; i < movingParts.Count; i++) {
            movingParts[i].configurableJoint = movingParts[i].rigidbody.GetComponent<ConfigurableJoint>();
        }

        // The break keeps only the first match, so later parts with a Rigidbody are ignored.
        for (int i = 0; i < animParts.Count; i++) {
            // Parts without an animationParent are skipped here as well.
            if(animParts[i].animationParent && animParts[i].animationParent.GetComponent<Rigidbody>()!=null) {
                baitAnimationParent = animParts[i].animationParent.transform;
                baitAnimationParentStartPos = baitAnimationParent.localPosition;
                baitAnimationParentStartRot= baitAnimationParent.localEulerAngles;
                break;
            }
        }
    }
    /// <summary>
    /// Returns at once while timeScale is 0 or when there are no parts, so angles and speeds stay
    /// frozen.
    /// </summary>
    public void UpdateAnimation() {
        if(Time.timeScale == 0) {
            return;
        }

        if(animParts.Count == 0) {
            return;
        }


        // The distance is scaled by 7. For example, 0.005 units in a frame gives 0.035, which is
        // above the 0.01 movement threshold. Anything from about 0.0143 raw (0.1 scaled) upward
        // gives the full reeling speed.
        float baitSpeed = Vector3.Distance(bait.prevPosition, bait.transform.position);
        baitSpeed *= 7.0f;

        // The boat check first requires boatSimulator to be set.
        bool IS_SWIMMING_WITH_BAIT = UtilitiesInput.isReelingIn || (bait.fishingHands.fishingPlayer.boatSimulator && bait.fishingHands.fishingPlayer.boatSimulator.keepMovingForward);

        for (int i = 0; i < animParts.Count; i++) {
            AnimPart animPart = animParts[i];

            if(animPart.animationParent == null) {
                continue;
            }

            if(animPart.update == false) {
                continue;
            }

            // -1 selects idleSpeed, 0 stops the part, and a value in (0,1] picks a point in
            // animationMinMaxSpeed; out of water everything stops.
            float speed = 0;

            if(bait.isOnWater == false) {
                speed = 0;
            } else if(IS_SWIMMING_WITH_BAIT == false) {
                speed = baitSpeed > 0.01f ? -1 : 0;
            } else {
                // Movement of 0.01 or less while reeling leaves speed at 0.
                if (baitSpeed > 0.01f) {
                    speed = Mathf.InverseLerp(0f, 0.1f, baitSpeed);
                }
            }

            // While reeling with no detected movement, the previous target is kept instead of
            // dropping to 0, so the part keeps animating at its last speed.
            if(speed == 0 && IS_SWIMMING_WITH_BAIT) {
            } else {
            	SetAnimationSpeed(animPart, speed);
            }

            // The current speed changes by 900 per second toward a zero target and by 2000 per
            // second otherwise. For example, with a 0.035 input the target is 895, which is
            // reached from 0 in about 0.45 s.
            animPart.animationCurrentSpeed = Mathf.MoveTowards(animPart.animationCurrentSpeed, animPart.animationTargetSpeed, ((animPart.animationTargetSpeed == 0f ? 900f : 2000f) * Time.deltaTime));
            float baitAnimationParentRotation = IS_SWIMMING_WITH_BAIT ? animPart.maxRotation : animPart.idleMaxRotation;

            baitAnimationParentRotation = animPart.maxRotation;

            // Oscillation mode compares angles with ±maxRotation after converting them through
            // Utilities.GetVectorAngles180Range.
            if (animPart.maxRotation > 0) {
                Vector3 angles = Utilities.GetVectorAngles180Range(animPart.animationParent.localEulerAngles);

                // X
                if (animPart.animationDir.x != 0) {
                    // This reset runs every frame while reeling, so the axis only ever holds one
                    // frame's step from 0.
                    if (IS_SWIMMING_WITH_BAIT && animPart.idleMaxRotation > 0f) {
                        angles.x = 0f;
                        animPart.animationDir.x = 1;
                    }

                    angles.x += animPart.animationDir.x * animPart.animationCurrentSpeed * Time.deltaTime;

                    // On crossing a bound, Utilities.PingPongValue folds the angle back and the
                    // direction reverses; for example, with maxRotation 20 and direction +1,
                    // reaching 22 flips the direction to -1.
                    if ((animPart.animationDir.x > 0 && angles.x >= baitAnimationParentRotation) || (animPart.animationDir.x < 0 && angles.x <= -baitAnimationParentRotation)) {
                        angles.x = Utilities.PingPongValue(angles.x, -baitAnimationParentRotation, baitAnimationParentRotation);
                        animPart.animationDir.x *= -1;
                    }

                    // This runs after the step, so when resetSpeed exceeds the current speed the
                    // axis settles at 0 instead of swinging.
                    if (animPart.resetInIdle && !IS_SWIMMING_WITH_BAIT) {
                        angles.x = Mathf.MoveTowards(angles.x, 0, resetSpeed * Time.deltaTime);
                    }

                }
                else if(animPart.fixRotation) {
                    angles.x = animPart.startEulerAngles.x;
                }

                // Y
                if (animPart.animationDir.y != 0) {
                    if (IS_SWIMMING_WITH_BAIT && animPart.idleMaxRotation > 0f) {
                        angles.y = 0f;
                        animPart.animationDir.y = 1;
                    }

                    angles.y += animPart.animationDir.y * animPart.animationCurrentSpeed * Time.deltaTime;

                    if ((animPart.animationDir.y > 0 && angles.y >= baitAnimationParentRotation) || (animPart.animationDir.y < 0 && angles.y <= -baitAnimationParentRotation)) {
                        angles.y = Utilities.PingPongValue(angles.y, -baitAnimationParentRotation, baitAnimationParentRotation);
                        animPart.animationDir.y *= -1;
                    }

                    if (animPart.resetInIdle && !IS_SWIMMING_WITH_BAIT) {
                        angles.y = Mathf.MoveTowards(angles.y, 0, resetSpeed * Time.deltaTime);
                    }
                } else if(animPart.fixRotation) {
                    angles.y = animPart.startEulerAngles.y;
                }

                // Z
                if (animPart.animationDir.z != 0) {

                    if (IS_SWIMMING_WITH_BAIT && animPart.idleMaxRotation > 0f) {
                        angles.z = 0f;
                        animPart.animationDir.z = 1;
                    }

                    angles.z += animPart.animationDir.z * animPart.animationCurrentSpeed * Time.deltaTime;

                    if ((animPart.animationDir.z > 0 && angles.z >= baitAnimationParentRotation) || (animPart.animationDir.z < 0 && angles.z <= -baitAnimationParentRotation)) {
                        angles.z = Utilities.PingPongValue(angles.z, -baitAnimationParentRotation, baitAnimationParentRotation);
                        animPart.animationDir.z *= -1;
                    }

                    if (animPart.resetInIdle && !IS_SWIMMING_WITH_BAIT) {
                        angles.z = Mathf.MoveTowards(angles.z, 0, resetSpeed * Time.deltaTime);
                    }
                } else if(animPart.fixRotation) {
                    angles.z = animPart.startEulerAngles.z;
                }
                // All three axes are written together, so an axis with zero direction and no
                // fixRotation keeps its converted angle.
                animPart.animationParent.localEulerAngles = angles;
            } else {
                // Free spin has no bound and no reset.
                animPart.animationParent.localEulerAngles += animPart.animationDir * animPart.animationCurrentSpeed * Time.deltaTime;
            }
        }
    }
    /// <summary>
    /// Positive speeds in (0,1] lerp across animationMinMaxSpeed (0.35 with the default 300..2000
    /// gives 895), negative speeds select idleSpeed, and 0 stops the part.
    /// </summary>
    public void SetAnimationSpeed(AnimPart animPart, float speed) {
        if(speed > 0) {
            animPart.animationTargetSpeed = Mathf.Lerp(animPart.animationMinMaxSpeed.x, animPart.animationMinMaxSpeed.y, speed);
        } else if(speed < 0) {
            animPart.animationTargetSpeed = animPart.idleSpeed;
        } else {
            animPart.animationTargetSpeed = 0;
        }
    }

    /// <summary>
    /// Zeroes both speeds, so parts halt at once instead of easing down, and their angles stay
    /// where they are.
    /// </summary>
    public void StopAnimation() {
        for (int i = 0; i < animParts.Count; i++) {
            animParts[i].animationCurrentSpeed = animParts[i].animationTargetSpeed = 0;
        }
    }

    /// <summary>
    /// Zeroes only the axes a part animates; unlike UpdateAnimation, this loop needs every part to
    /// have an animationParent.
    /// </summary>
    public void ResetAnimation() {
        for (int i = 0; i < animParts.Count; i++) {
            Vector3 angles = Utilities.GetVectorAngles180Range(animParts[i].animationParent.localEulerAngles);
            if (animParts[i].animationDir.x != 0) {
                angles.x = 0;
            }
            if (animParts[i].animationDir.y != 0) {
                angles.y = 0;
            }
            if (animParts[i].animationDir.z != 0) {
                angles.z = 0;
            }
            animParts[i].animationParent.localEulerAngles = angles;
        }
    }

    /// <summary>
    /// Restores each stored rotation and, with the default freeze true, makes the rigidbody
    /// kinematic.
    /// </summary>
    public void ResetMovingParts(bool freeze = true) {
        for (int i = 0; i < movingParts.Count; i++) {
            movingParts[i].rigidbody.isKinematic = freeze;
            movingParts[i].rigidbody.transform.localEulerAngles = movingParts[i].startRotation;
        }
    }

    /// <summary>
    /// Idle sets the angular spring to 0; otherwise a spring of 0.5 pulls the parts toward the
    /// joint's target rotation. Every moving part needs its cached ConfigurableJoint here.
    /// </summary>
    public void SetMovingPartsPhysics(bool idle) {
        if(movingParts.Count == 0) {
            return;
        }

        JointDrive drv = new JointDrive();
        drv.positionSpring = idle ? 0f : 0.5f;
        drv.positionDamper = 0;
        drv.maximumForce = float.MaxValue;

        for (int i = 0; i < movingParts.Count; i++) {
            movingParts[i].configurableJoint.angularXDrive = drv;
            movingParts[i].configurableJoint.angularYZDrive = drv;
            movingParts[i].rigidbody.drag = (idle ? 0.5f : 0.5f);
        }
        
        // Going idle also toggles the jointed objects off and on through FixHooks.
        if(idle) {
            FixHooks();
        }
    }

    /// <summary>
    /// Deactivates each jointed object and reactivates it 0.1 s later through a LeanTween delayed
    /// call; the callback reads movingParts as they are at that moment.
    /// </summary>
    [Button]
    public void FixHooks() {
        for(int i = 0; i < movingParts.Count; i++) {
            if(movingParts[i].configurableJoint) {
                movingParts[i].configurableJoint.gameObject.SetActive(false);
            }
        }
        LeanTween.delayedCall(0.1f, ()=> {
            for (int i = 0; i < movingParts.Count; i++) {
                if (movingParts[i].configurableJoint) {
                    movingParts[i].configurableJoint.gameObject.SetActive(true);
                }
            }
        });
    }

    /// <summary>
    /// Never ends on its own. For example, with forceDelay (0.5, 2) and reel speed 0.5, each flip
    /// waits 1.25 s.
    /// </summary>
    public IEnumerator SwimForce() {
        while (true) {
            yield return new WaitForSeconds(Mathf.Lerp(forceDelay.x, forceDelay.y, 1 - bait.fishingHands.currentUserReelSpeed));

            forceDir *= -1;
        }
    }

    /// <summary>
    /// Pushes along this object's right axis, signed by forceDir, using AddForce's default
    /// ForceMode.Force.
    /// </summary>
    [Button]
    public void AddSwimForce() {
        if(forceStrength.y > 0f) {
            bait.rigidbody.AddForce(transform.right * forceStrength.y * forceDir);
        }
    }

    /// <summary>
    /// Stopping the previous coroutine first keeps only one of them flipping forceDir.
    /// </summary>
    [Button]
    public void StartSwimForceCoroutine() {
        if(forceCoroutine!=null) {
            StopCoroutine(forceCoroutine);
        }
        forceCoroutine = StartCoroutine(SwimForce());
    }
    
}
