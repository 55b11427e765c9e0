/*
 * Animates a reel model and turns player input into reel speed and drag. It spins the handle, line
 * guard, spool and spool carriage, and plays two sounds that are created once and then paused or
 * unpaused. Other scripts call UpdateInput, RotateLineGuard, RotateSpool and PullFlyLine during a
 * frame. Those calls set isReelingIn or isReelingOut; Update then pauses the effects of whichever
 * flag was not set and clears both flags, so a reel action must be signalled again each frame to
 * keep running. Drag force is currentDrag, gated by isDragActive, which also drives the arch.
 */
using System;
using System.Collections.Generic;
using BitStrap;
using UnityEngine;

public class FishingReel : MonoBehaviour
{

	private void Start()
	{
		// A reel without a parent is deactivated, but the rest of this Start call still runs for
		// it.
		if (base.transform.parent == null)
		{
			base.gameObject.SetActive(false);
		}
		this.currentDrag = 0f;
		// Capping at 10 keeps each drag step at least a tenth of the 0..1 range; the default 20
		// becomes 10, giving dragStepValue 0.1. dragSteps must be positive for the step to be
		// finite.
		if (this.dragSteps > 10)
		{
			this.dragSteps = 10;
		}
		this.dragStepValue = 1f / this.dragSteps;
		// This replaces the inspector value; RotateLineGuard lerps handle degrees per second
		// between these two numbers.
		this.handleRotateSpeed = new Vector2(200f, 750f);
		// ResetReel restores the handle and grab to these recorded start angles.
		this.handleStartRotation = this.handle.localEulerAngles;
		if (this.handleGrab)
		{
			this.handleGrabStartRot = this.handleGrab.localEulerAngles;
		}
		FreezeTransform componentInChildren = this.handle.GetComponentInChildren<FreezeTransform>();
		if (componentInChildren)
		{
			componentInChildren.dontUpdatePosition = true;
		}
		// Both sounds are started and paused at once, so the reel methods only unpause them and
		// Update only pauses them again.
		this.rotationAudioObject = AudioController.Play(this.rotationSound, base.transform);
		this.rotationAudioObject.Pause(false);
		this.spoolAudioObject = AudioController.Play(this.spoolSound, base.transform);
		this.spoolAudioObject.Pause(false);
		if (this.spoolParent)
		{
			// Endless ping-pong toward localPosition plus spoolParentMaxPos, created paused.
			// RotateLineGuard changes its duration and resumes it, and Update pauses it; the code
			// treats direction 0 as paused.
			this.leanSpoolParentMove = LeanTween.moveLocal(this.spoolParent.gameObject, this.spoolParent.localPosition + this.spoolParentMaxPos, this.spoolParentMoveSpeed.x).setLoopPingPong().setRepeat(-1).pause();
		}
		// On ice levels lineFullScale keeps its inspector value rather than the model's current
		// scale.
		if (!GameController.Instance.iceLevel)
		{
			this.lineFullScale = this.line.transform.localScale.x;
		}
		Debug.Log("line.transform.localScale.x: " + this.line.transform.localScale.x);
		this.CalculateDragWeight();
	}

	private void Update()
	{
		// While time is stopped the flags are neither acted on nor cleared, so they carry over to
		// the next running frame.
		if (Time.timeScale == 0f)
		{
			return;
		}
		if (!this.isReelingIn)
		{
			if (this.leanSpoolParentMove != null && this.leanSpoolParentMove.direction != 0f)
			{
				this.leanSpoolParentMove.pause();
			}
			if (this.rotationAudioObject != null)
			{
				if (!this.rotationAudioObject.IsPaused(true))
				{
					this.rotationAudioObject.Pause(false);
				}
			}
			else
			{
				Debug.LogError("Reel rotationAudioObject == null");
			}
			this.fishingHands.ShakeHandsWhileReeling(false);
		}
		if (!this.isReelingOut)
		{
			if (this.spoolAudioObject != null)
			{
				if (!this.spoolAudioObject.IsPaused(true))
				{
					this.spoolAudioObject.Pause(false);
				}
			}
			else
			{
				Debug.LogError("Reel spoolAudioObject == null");
			}
		}
		// Zeroing here makes the next RotateLineGuard call jump straight to its requested speed
		// instead of easing from the old one.
		if (!this.isReelingIn && !this.isReelingOut)
		{
			this.currentRotationSpeed = 0f;
		}
		// A fly hand tween moving with negative direction, or VR rope reeling, reels line at a
		// fixed speed of 1 without going through RotateLineGuard.
		if ((this.flyHandTween != null && this.flyHandTween.direction < 0f) || (VRManager.Instance.IsVRReeling() && this.fishingHands.vrRopeIsReelingIn))
		{
			this.currentRotationSpeed = 1f;
			this.fishingHands.fishingLine.ReelLine(this.currentRotationSpeed);
		}
		this.isReelingIn = false;
		this.isReelingOut = false;
	}

	/// <summary>
	/// Picks one reel-speed source in priority order: VR hand reeling, then VR trigger, then
	/// REEL_INC/REEL_DEC buttons. The result goes to fishingHands.currentUserReelSpeed, clamped to
	/// 0.1–0.9 except for the VR idle value 0. Drag is adjusted afterwards on every call.
	/// </summary>
	public void UpdateInput()
	{
		if (VRManager.Instance.IsVRReeling())
		{
			this.UpdateInputVRControllers();
			if (UtilitiesInput.isReelingIn || UtilitiesInput.isReelingOut)
			{
				if (this.reelType == FishingReel.ReelType.FLY && !this.fishingHands.fishingPlayer.fish)
				{
					this.fishingHands.currentUserReelSpeed = 0.2f;
				}
				else
				{
					// The per-frame handle angle change is negated, so a negative
					// vrHandle_DiffAngle gives forward speed; with a diff of -0.5 and multiplier 1
					// the speed is 0.5.
					this.fishingHands.currentUserReelSpeed = -this.vrHandle_DiffAngle * (this.fishingHands.bait.fish ? VRControllersManager.Instance.handReelSpeedMultiplier : VRControllersManager.Instance.handReelNoFishSpeedMultiplier);
				}
				// While a VR reel input is held the speed never drops below 0.1, even if the
				// handle is still.
				this.fishingHands.currentUserReelSpeed = Mathf.Clamp(this.fishingHands.currentUserReelSpeed, 0.1f, 0.9f);
			}
			else
			{
				this.fishingHands.currentUserReelSpeed = 0f;
			}
			// Vibration strength is lerped 0.08–0.17 by speed and scaled by 1.25 with a fish on
			// the player or 0.5 without; at speed 0.5 with a fish it is 0.125 × 1.25 ≈ 0.156.
			if ((this.fishingHands.fishingRod.rodType != FishingRod.RodType.ICE_FISHING && this.reelType != FishingReel.ReelType.FLY) || this.fishingHands.bait.fish)
			{
				if (this.fishingHands.currentUserReelSpeed != 0f)
				{
					UtilitiesInput.SetVibration(0, false, Mathf.Lerp(0.08f, 0.17f, this.fishingHands.currentUserReelSpeed) * ((!this.fishingHands.fishingPlayer.fish) ? 0.5f : 1.25f), -1f);
				}
				else
				{
					UtilitiesInput.StopVibration(false);
				}
			}
		}
		else if (UtilitiesInput.isReelingIn && VRManager.Instance.IsControllersInput())
		{
			this.fishingHands.currentUserReelSpeed = OVRInput.Get(OVRInput.Axis1D.PrimaryIndexTrigger, VRControllersManager.Instance.GetSecondaryController());
			this.fishingHands.currentUserReelSpeed *= (this.fishingHands.bait.fish ? VRControllersManager.Instance.handReelSpeedMultiplier : VRControllersManager.Instance.handReelNoFishSpeedMultiplier);
			this.fishingHands.currentUserReelSpeed = Mathf.Clamp(this.fishingHands.currentUserReelSpeed, 0.1f, 0.9f);
		}
		else if (UtilitiesInput.GetButtonDown("REEL_INC") || UtilitiesInput.GetButtonDown("REEL_DEC"))
		{
			// The click plays only when the step can move the speed: INC below 0.9 or DEC above
			// 0.1. The values run 0.1, 0.3, 0.5, 0.7, 0.9, so INC from 0.5 gives 0.7.
			if ((UtilitiesInput.GetButtonDown("REEL_INC") && this.fishingHands.currentUserReelSpeed < 0.9f) || (UtilitiesInput.GetButtonDown("REEL_DEC") && this.fishingHands.currentUserReelSpeed > 0.1f))
			{
				AudioController.Play("Reel_SpeedChange_01", null);
			}
			// If both buttons go down in the same frame, INC wins.
			this.fishingHands.currentUserReelSpeed += 0.2f * ((!UtilitiesInput.GetButtonDown("REEL_INC")) ? -1f : 1f);
			this.fishingHands.currentUserReelSpeed = Mathf.Clamp(this.fishingHands.currentUserReelSpeed, 0.1f, 0.9f);
		}
		// The drag direction is +1, -1, or the axis value once its magnitude reaches 1; below,
		// only its sign matters.
		float num = 0f;
		if (UtilitiesInput.GetButtonDown("DRAG_INC"))
		{
			num = 1f;
		}
		else if (UtilitiesInput.GetButtonDown("DRAG_DEC"))
		{
			num = -1f;
		}
		else if (Mathf.Abs(UtilitiesInput.GetAxis("DRAG_CHANGE")) >= 1f)
		{
			num = UtilitiesInput.GetAxis("DRAG_CHANGE");
		}
		if (num != 0f)
		{
			// The drag sound is skipped when drag is already at the limit in the requested
			// direction.
			if (this.currentDrag != 1f || num <= 0f)
			{
				if (this.currentDrag != 0f || num >= 0f)
				{
					AudioController.Play(this.dragSound, null);
				}
			}
			// Each input moves drag by exactly one step, whatever the axis magnitude.
			this.currentDrag += ((num <= 0f) ? (-this.dragStepValue) : this.dragStepValue);
			// Float error after repeated steps down can leave a tiny remainder, such as ten steps
			// of 0.1 from 1; it is snapped to exactly 0.
			if (this.currentDrag < 0.01f)
			{
				this.currentDrag = 0f;
			}
			this.currentDrag = Mathf.Clamp(this.currentDrag, 0f, 1f);
		}
	}

	/// <summary>
	/// Turns the secondary controller's position around the reel into a handle angle and a smoothed
	/// per-frame angle change, vrHandle_DiffAngle, which UpdateInput reads. It returns early
	/// without a controller, or on a fly reel with no fish.
	/// </summary>
	public void UpdateInputVRControllers()
	{
		if (VRControllersManager.Instance.GetVRController(VRControllersManager.Instance.GetSecondaryController()) == null)
		{
			return;
		}
		if (this.reelType == FishingReel.ReelType.FLY && !this.fishingHands.fishingPlayer.fish)
		{
			return;
		}
		// Helpers are created on first use: the point is a child of the handle and follows the
		// hand, and the pointer sits beside the handle at its pivot and looks at the point.
		if (this.vrHandle_HelpPoint == null)
		{
			this.vrHandle_HelpPoint = new GameObject("VRHelpPoint").transform;
			this.vrHandle_HelpPoint.parent = this.handle;
		}
		if (this.vrHandle_HelpPointer == null)
		{
			this.vrHandle_HelpPointer = new GameObject("VRHelpPointer").transform;
			this.vrHandle_HelpPointer.parent = this.handle.parent;
			this.vrHandle_HelpPointer.position = this.handle.position;
		}
		Transform reelCatchTransform = VRControllersManager.Instance.GetVRController(VRControllersManager.Instance.GetSecondaryController()).reelCatchTransform;
		float num = Vector3.Distance(this.handMountPosition.position, reelCatchTransform.position);
		// Grab and release use separate distances, so the hold state is sticky between them. In
		// grip mode the button must also be held, and every change sends a short vibration pulse.
		if (this.vrHandle_IsHolding && (num > VRControllersManager.Instance.handToReelDistanceRelease || (VRManager.Instance.IsVRReelingGrip() && !UtilitiesInput.GetButton("VR_REEL_GRIP"))))
		{
			this.vrHandle_IsHolding = false;
			UtilitiesInput.SetVibration(0, false, 0.2f, 0.1f);
		}
		else if (!this.vrHandle_IsHolding && num < VRControllersManager.Instance.handToReelDistanceCatch && (!VRManager.Instance.IsVRReelingGrip() || UtilitiesInput.GetButton("VR_REEL_GRIP")))
		{
			this.vrHandle_IsHolding = true;
			UtilitiesInput.SetVibration(0, false, 0.2f, 0.1f);
		}
		// When the hand lets go, the angle change and the smoothing history are reset and the left
		// arm is hidden.
		if (!this.vrHandle_IsHolding)
		{
			this.vrHandle_DiffAngle = 0f;
			this.vrHandle_History.Clear();
			if (this.fishingHands)
			{
				this.fishingHands.leftArm.SetActive(false);
			}
			return;
		}
		if (this.fishingHands)
		{
			this.fishingHands.leftArm.SetActive(true);
		}
		this.vrHandle_HelpPoint.position = reelCatchTransform.position;
		// Zeroing the component along the first non-zero axis of handleRotationVector projects the
		// hand onto the handle's plane of rotation.
		if (this.handleRotationVector.x != 0f)
		{
			this.vrHandle_HelpPoint.localPosition = new Vector3(0f, this.vrHandle_HelpPoint.localPosition.y, this.vrHandle_HelpPoint.localPosition.z);
		}
		else if (this.handleRotationVector.y != 0f)
		{
			this.vrHandle_HelpPoint.localPosition = new Vector3(this.vrHandle_HelpPoint.localPosition.x, 0f, this.vrHandle_HelpPoint.localPosition.z);
		}
		else if (this.handleRotationVector.z != 0f)
		{
			this.vrHandle_HelpPoint.localPosition = new Vector3(this.vrHandle_HelpPoint.localPosition.x, this.vrHandle_HelpPoint.localPosition.y, 0f);
		}
		this.vrHandle_HelpPointer.position = this.handle.position;
		this.vrHandle_HelpPointer.LookAt(this.vrHandle_HelpPoint);
		Debug.DrawLine(this.vrHandle_HelpPointer.position, this.vrHandle_HelpPoint.position, Color.yellow);
		float num2 = this.vrHandle_HelpPointer.localEulerAngles.x;
		float num3 = this.vrHandle_HelpPointer.localEulerAngles.y;
		if (this.handleRotationVector.x != 0f)
		{
			num3 -= 90f;
			if (num3 > 180f)
			{
				num3 -= 360f;
			}
		}
		else if (this.handleRotationVector.y != 0f)
		{
			num2 = this.vrHandle_HelpPointer.localEulerAngles.y;
			num3 = this.vrHandle_HelpPointer.localEulerAngles.z;
		}
		else if (this.handleRotationVector.z != 0f && num3 > 180f)
		{
			num3 -= 360f;
		}
		// The pointer's Euler angles are folded into one handle angle. On the z axis, pitch 30
		// with yaw 10 gives 330, and yaw 350, wrapped to -10, gives 210.
		if (num3 < 0f)
		{
			num2 += 180f;
		}
		else if (num2 > 0f)
		{
			num2 = 360f - num2;
		}
		else
		{
			num2 = -num2;
		}
		// This adjusts for crossing 360 between frames. Previous 350 and new 365 becomes 5, a diff
		// of -345, which the half-turn check below then replaces.
		if (num2 > 360f && this.vrHandle_PrevAngle < 360f)
		{
			num2 -= 360f;
		}
		else if (num2 < 360f && this.vrHandle_PrevAngle > 360f)
		{
			this.vrHandle_PrevAngle -= 360f;
		}
		// The diff is taken before the left-handed offset, so handedness changes only the model
		// pose, not the speed.
		this.vrHandle_DiffAngle = num2 - this.vrHandle_PrevAngle;
		this.vrHandle_PrevAngle = num2;
		if (VRControllersManager.Instance.IsLeftHanded())
		{
			num2 += 180f;
		}
		// In VR the handle model is posed directly from the angle; RotateLineGuard does not rotate
		// it in that mode.
		if (this.handleRotationVector.x != 0f)
		{
			this.handle.localEulerAngles = new Vector3(num2 + this.vrHandle_ModelRotateOffset, 0f, 0f);
		}
		else if (this.handleRotationVector.y != 0f)
		{
			this.handle.localEulerAngles = new Vector3(0f, -num2 + this.vrHandle_ModelRotateOffset, 0f);
		}
		else if (this.handleRotationVector.z != 0f)
		{
			this.handle.localEulerAngles = new Vector3(0f, 0f, num2 + this.vrHandle_ModelRotateOffset);
		}
		// Jumps over half a turn are treated as wrap artefacts and replaced by the last history
		// value, or 0.
		if (this.vrHandle_DiffAngle > 180f || this.vrHandle_DiffAngle < -180f)
		{
			if (this.vrHandle_History.Count > 0)
			{
				this.vrHandle_DiffAngle = this.vrHandle_History[this.vrHandle_History.Count - 1];
			}
			else
			{
				this.vrHandle_DiffAngle = 0f;
			}
		}
		else
		{
			// Otherwise the diff is scaled by deltaTime. Its sign is flipped for a positive x or z
			// axis or a negative y axis, so a negative value means forward reeling in UpdateInput.
			this.vrHandle_DiffAngle *= Time.deltaTime;
			if (this.handleRotationVector.x > 0f || this.handleRotationVector.y < 0f || this.handleRotationVector.z > 0f)
			{
				this.vrHandle_DiffAngle = -this.vrHandle_DiffAngle;
			}
		}
		// Only values below -0.03, or the first sample, enter a rolling window of up to 20 and are
		// replaced by its average. History [-0.1, -0.2] plus -0.3 gives -0.2. Any other value
		// clears the history and passes through unsmoothed.
		if (this.vrHandle_DiffAngle < -0.03f || this.vrHandle_History.Count <= 0)
		{
			float averageDiffAngle = 0f;
			if (this.vrHandle_History.Count < 20)
			{
				this.vrHandle_History.Add(this.vrHandle_DiffAngle);
				for (int i = 0; i < this.vrHandle_History.Count; i++)
				{
					averageDiffAngle += this.vrHandle_History[i];
				}
			}
			else
			{
				// A full window shifts left, dropping the oldest sample while summing the rest.
				for (int j = 0; j < this.vrHandle_History.Count - 1; j++)
				{
					this.vrHandle_History[j] = this.vrHandle_History[j + 1];
					averageDiffAngle += this.vrHandle_History[j];
				}
				this.vrHandle_History[this.vrHandle_History.Count - 1] = this.vrHandle_DiffAngle;
				averageDiffAngle += this.vrHandle_DiffAngle;
			}
			averageDiffAngle /= this.vrHandle_History.Count;
			this.vrHandle_DiffAngle = averageDiffAngle;
		}
		else
		{
			this.vrHandle_History.Clear();
		}
	}

	/// <summary>
	/// speed runs from -1 to 1, and negative values reel out. Reel-out is refused at maximum line
	/// length or when the line cannot reel out.
	/// </summary>
	public void RotateLineGuard(float speed, bool fakeRotation = false)
	{
		if (speed < 0f && this.fishingHands.fishingLine.isMaxLength())
		{
			Debug.Log("fishingHands.fishingLine.isMaxLength()");
			return;
		}
		if (speed < 0f && !this.fishingHands.fishingLine.CanReelOut())
		{
			Debug.Log("!fishingHands.fishingLine.CanReelOut()");
			return;
		}
		speed = Mathf.Clamp(speed, -1f, 1f);
		// Outside VR, a loose line doubles forward speed after the clamp, so speed can reach 2.
		if (!VRManager.Instance.IsVRReeling() && this.fishingHands.fishingLine.isLoose && speed > 0f)
		{
			speed *= 2f;
		}
		// VR takes the speed directly. Otherwise the speed eases toward the target at 3 units per
		// second, so going from 0.5 to 1 takes about 0.17 seconds, with or without a fish.
		if (VRManager.Instance.IsVRReeling())
		{
			this.currentRotationSpeed = speed;
		}
		else if (this.currentRotationSpeed == 0f)
		{
			this.currentRotationSpeed = speed;
		}
		else if (this.fishingHands.fishingPlayer.fish)
		{
			this.currentRotationSpeed = Mathf.MoveTowards(this.currentRotationSpeed, speed, 3f * Time.deltaTime);
		}
		else
		{
			this.currentRotationSpeed = Mathf.MoveTowards(this.currentRotationSpeed, speed, 3f * Time.deltaTime);
		}
		if (this.currentRotationSpeed == 0f)
		{
			Debug.Log("currentRotationSpeed: " + this.currentRotationSpeed + " speed: " + speed);
		}
		float num = 1f;
		// num is 1, so the multipliers that use it equal 1. Handle degrees per second come from
		// currentReelSpeed when reeling forward, or from the reel-out magnitude; 0.5 gives 200 +
		// 0.5 × 550 = 475 with the Start values.
		float currentHandleSpeed = Mathf.Lerp(this.handleRotateSpeed.x * num, this.handleRotateSpeed.y, (this.currentRotationSpeed >= 0f) ? this.fishingHands.currentReelSpeed : (-this.currentRotationSpeed));
		if (currentHandleSpeed == 0f)
		{
			Debug.Log("currentHandleSpeed: " + currentHandleSpeed);
		}
		if (!VRManager.Instance.IsVRReeling())
		{
			this.handle.Rotate(this.handleRotationVector * currentHandleSpeed * Time.deltaTime * this.currentRotationSpeed, Space.Self);
		}
		if (this.lineGuard)
		{
			// The line guard turns lineGuardRotateSpeed times as fast as the handle, in the sign
			// of currentRotationSpeed.
			this.lineGuard.Rotate(this.lineGuardRotationVector * this.currentRotationSpeed * (currentHandleSpeed * this.lineGuardRotateSpeed * Time.deltaTime), Space.Self);
		}
		this.UpdateHandleGrab();
		if (this.leanSpoolParentMove != null)
		{
			// The carriage's ping-pong duration runs from spoolParentMoveSpeed.x at full speed to
			// .y at zero speed; the defaults at 0.5 give 0.145 seconds.
			this.leanSpoolParentMove.setTime(Mathf.Lerp(this.spoolParentMoveSpeed.x, this.spoolParentMoveSpeed.y * (1f + (1f - num)), 1f - ((this.currentRotationSpeed >= 0f) ? this.fishingHands.currentReelSpeed : (-this.currentRotationSpeed))));
			if (this.leanSpoolParentMove.direction == 0f)
			{
				this.leanSpoolParentMove.resume();
			}
		}
		// A fake rotation animates only the visuals. It leaves isReelingIn unset, so Update pauses
		// the carriage tween and the sound.
		if (fakeRotation)
		{
			Debug.Log("fakeRotation");
			return;
		}
		if (this.rotationAudioObject != null)
		{
			// Pitch rises from 0.9 to 1.03 with reel speed, and volume scales with pitch at half
			// the item volume.
			this.rotationAudioObject.pitch = Mathf.Lerp(0.9f * (1f + (1f - num)), 1.03f, this.fishingHands.currentReelSpeed);
			this.rotationAudioObject.volume = this.rotationAudioObject.audioItem.Volume * this.rotationAudioObject.subItem.Volume * this.rotationAudioObject.pitch * 0.5f;
			this.rotationAudioObject.Unpause(false);
		}
		this.fishingHands.fishingLine.ReelLine(this.currentRotationSpeed);
		this.fishingHands.ShakeHandsWhileReeling(true);
		this.isReelingIn = true;
	}

	/// <summary>
	/// Non-VR fly reeling. The first call builds a 0.5-second ping-pong tween of the left arm
	/// toward flyArmFinishPos, with the completion callback run at every leg end. Later calls only
	/// resume it once it is paused.
	/// </summary>
	public void PullFlyLine()
	{
		if (VRManager.Instance.IsVRReeling())
		{
			return;
		}
		if (this.flyHandTween == null)
		{
			Debug.Log("PullFlyLine");
			this.flyHandTween = LeanTween.moveLocal(this.fishingHands.leftArmReelParent.gameObject, this.fishingHands.flyArmFinishPos.localPosition, 0.5f).setLoopPingPong().setEaseInOutQuad().setOnCompleteOnRepeat(true).setOnCompleteOnStart(true).setDestroyOnComplete(false);
			this.flyHandTween.setOnComplete(delegate()
			{
				// When the callback sees a positive direction, the arm is held there if reel input
				// has stopped and the thumb opens. A negative direction closes the thumb and plays
				// the pull sound.
				if (!UtilitiesInput.isReelingIn && this.flyHandTween.direction > 0f)
				{
					this.flyHandTween.pause();
				}
				if (this.flyHandTween.direction > 0f)
				{
					this.OpenFlyThumb(true);
				}
				else if (this.flyHandTween.direction < 0f)
				{
					this.OpenFlyThumb(false);
					AudioController.Play("PullFlyLine", null);
				}
				this.RefreshFlyHandSpeed();
			});
			this.RefreshFlyHandSpeed();
		}
		else if (this.flyHandTween.direction == 0f)
		{
			this.RefreshFlyHandSpeed();
			this.flyHandTween.resume();
			this.OpenFlyThumb(true);
		}
	}

	private void RefreshFlyHandSpeed()
	{
		if (this.flyHandTween != null)
		{
			// Each leg lasts 0.35 seconds at user speed 1 and 0.7 seconds at 0; speed 0.5 gives
			// 0.525 seconds.
			this.flyHandTween.setTime(Mathf.Lerp(0.35f, 0.7f, 1f - this.fishingHands.currentUserReelSpeed));
		}
	}

	private void OpenFlyThumb(bool open)
	{
		// Only the thumb's z angle changes: 10 when open and 23 when closed, tweened over 0.1
		// seconds.
		Vector3 localEulerAngles = this.fishingHands.flyArmThumb.localEulerAngles;
		if (open)
		{
			localEulerAngles.z = 10f;
		}
		else
		{
			localEulerAngles.z = 23f;
		}
		LeanTween.rotateLocal(this.fishingHands.flyArmThumb.gameObject, localEulerAngles, open ? 0.1f : 0.1f);
	}

	public void RotateSpool(float speed)
	{
		// The spool spins only in reel-out, near-coast or fly line states, and not while a fish is
		// trying the bait.
		if (this.fishingHands.fishingLine.lineState == FishingLine.LineState.REEL_OUT || this.fishingHands.fishingLine.lineState == FishingLine.LineState.NEAR_COAST || this.fishingHands.fishingLine.lineState == FishingLine.LineState.FLY)
		{
			if (this.fishingHands.fishingPlayer.fish && this.fishingHands.fishingPlayer.fish.isTryingBait)
			{
				return;
			}
			// speed from 0 to 1 maps to spool degrees per second, 0–700 by default, to pitch
			// 0.8–1.2 and to volume 0.6–1 of the item volume.
			float num = Mathf.Lerp(this.spoolRotateSpeed.x, this.spoolRotateSpeed.y, speed);
			if (this.spool)
			{
				this.spool.Rotate(this.spoolRotationVector * num * Time.deltaTime, Space.Self);
			}
			this.spoolAudioObject.pitch = Mathf.Lerp(0.8f, 1.2f, speed);
			this.spoolAudioObject.volume = this.spoolAudioObject.audioItem.Volume * this.spoolAudioObject.subItem.Volume * Mathf.Lerp(0.6f, 1f, speed);
			this.spoolAudioObject.Unpause(false);
			this.isReelingOut = true;
		}
	}

	public void UpdateLineAmount(float amount)
	{
		// An amount from 0 to 1 sets the x and z scale between empty and full, keeping y; with
		// empty 0.2 and full 1, an amount of 0.5 gives 0.6. Mathf.Lerp clamps amounts outside
		// 0..1.
		amount = Mathf.Lerp(this.lineEmptyScale, this.lineFullScale, amount);
		this.line.transform.localScale = new Vector3(amount, this.line.transform.localScale.y, amount);
	}

	public void OpenArch(bool open)
	{
		// Calls that ask for the current state do nothing, so the sound and tween run only on an
		// actual change.
		if (this.arch == null || this.isArchOpened == open)
		{
			return;
		}
		this.isArchOpened = open;
		AudioController.Play(open ? "ReelArchOpen_01" : "ReelArchClose_01", base.transform);
		LeanTween.rotateLocal(this.arch.gameObject, open ? this.archOpenedRotation : this.archClosedRotation, 0.3f);
	}

	/// <summary>
	/// Returns the reel to its start pose with sounds paused, drag on, the arch closed and the line
	/// full.
	/// </summary>
	public void ResetReel()
	{
		this.handle.localEulerAngles = this.handleStartRotation;
		this.vrHandle_PrevAngle = 0f;
		if (this.lineGuard)
		{
			this.lineGuard.localRotation = Quaternion.identity;
		}
		if (this.rotationAudioObject)
		{
			this.rotationAudioObject.Pause(false);
		}
		if (this.spoolAudioObject)
		{
			this.spoolAudioObject.Pause(false);
		}
		this.fishingHands.ShakeHandsWhileReeling(false);
		this.OpenArch(false);
		this.SetDragActive(true);
		this.UpdateLineAmount(1f);
		if (this.handleGrab)
		{
			this.handleGrab.localEulerAngles = this.handleGrabStartRot;
		}
	}

	public float GetDragForce()
	{
		return (!this.isDragActive) ? 0f : this.currentDrag;
	}

	/// <summary>
	/// Active drag means a closed arch, so turning drag off opens the arch and GetDragForce returns
	/// 0.
	/// </summary>
	public void SetDragActive(bool active)
	{
		this.isDragActive = active;
		if (this.arch)
		{
			this.OpenArch(!active);
		}
	}

	public void ToggleDragActive()
	{
		this.SetDragActive(!this.isDragActive);
	}

	/// <summary>
	/// Durability 0..1 maps to 0–55 along a power curve of 1.5, and 1..2 maps to 55–90, rounded to
	/// 0.1. Durability 0.5 gives 19.4 and 1.5 gives 67.4, and above 2 the result stays at 90. The
	/// Button attribute exposes this in the inspector.
	/// </summary>
	[Button]
	public void CalculateDragWeight()
	{
		if (this.durability <= 1f)
		{
			this.maxDragWeight = Mathf.Lerp(0f, 55f, Mathf.Pow(this.durability, 1.5f));
		}
		else
		{
			this.maxDragWeight = Mathf.Lerp(55f, 90f, Mathf.Pow(this.durability - 1f, 1.5f));
		}
		this.maxDragWeight = Mathf.RoundToInt(this.maxDragWeight * 10f) * 0.1f;
	}

	[Button]
	public void OpenArch()
	{
		this.OpenArch(true);
	}

	[Button]
	public void CloseArch()
	{
		this.OpenArch(false);
	}

	public void UpdateHandleGrab()
	{
	}

	public FishingReel.ReelType reelType;

	public FishingReel.DragType dragType;

	public float maxDragWeight;

	[ReadOnly]
	public float currentDrag = 0.5f;

	[ReadOnly]
	public float maxDrag = 1f;

	public static int maxDragSteps = 12;

	public int dragSteps = 20;

	public float dragStepValue = 0.1f;

	public float durability = 0.5f;

	public bool isDragActive = true;

	public float maxLineLength = 150f;

	public int reelSize = 1000;

	public float ratio = 5.2f;

	public int weight = 250;

	public int ballBearings = 4;

	public string rotationSound = "Reel_01";

	public string spoolSound = "Spool_01";

	public string dragSound = "Drag_01";

	[ReadOnly]
	public float currentRotationSpeed;

	public float rotationSoundPitch;

	public float spoolAdditionalPitch;

	[HideInInspector]
	public AudioObject rotationAudioObject;

	[HideInInspector]
	public AudioObject dragAudioObject;

	[HideInInspector]
	public AudioObject spoolAudioObject;

	[Header("Reel Parts")]
	public Transform mountPosition;

	public Transform handMountPosition;

	public Transform handle;

	/// <summary>
	/// The first non-zero component selects the handle's spin axis and, in VR, the axis used for
	/// projection and pose.
	/// </summary>
	public Vector3 handleRotationVector = Vector3.zero;

	public Transform handleGrab;

	public Vector3 handleGrabVector = Vector3.zero;

	private Vector3 handleGrabStartRot = Vector3.zero;

	public Vector2 handleRotateSpeed = new Vector2(400f, 800f);

	[ReadOnly]
	public Vector3 handleStartRotation = Vector3.zero;

	[Space(10f)]
	public Transform lineGuard;

	public Vector3 lineGuardRotationVector = Vector3.zero;

	public float lineGuardRotateSpeed = 2f;

	[Space(10f)]
	public Transform spoolParent;

	private LTDescr leanSpoolParentMove;

	/// <summary>
	/// x is the carriage cycle duration at full reel speed and y the duration at zero.
	/// </summary>
	public Vector2 spoolParentMoveSpeed = new Vector2(0.07f, 0.22f);

	public Vector3 spoolParentMaxPos = Vector3.zero;

	[Space(10f)]
	public Transform spool;

	public Vector3 spoolRotationVector = Vector3.zero;

	public Vector2 spoolRotateSpeed = new Vector2(0f, 700f);

	[ReadOnly]
	[Space(10f)]
	public bool isArchOpened;

	public Transform arch;

	public Vector3 archClosedRotation = Vector3.zero;

	public Vector3 archOpenedRotation = Vector3.zero;

	[Space(10f)]
	public Transform drag;

	[Space(10f)]
	public float lineSpeed = 2f;

	[Space(10f)]
	public float baitDragSpeed = 10f;

	public GameObject line;

	public float lineFullScale;

	public float lineEmptyScale;

	public Transform reelLineFinish;

	public MeshRenderer shortLine;

	[HideInInspector]
	public LTDescr flyHandTween;

	public bool useDiffRotation = true;

	/// <summary>
	/// Set by the reel methods during a frame, read and cleared by Update.
	/// </summary>
	[HideInInspector]
	public bool isReelingIn;

	[HideInInspector]
	public bool isReelingOut;

	[HideInInspector]
	public FishingHands fishingHands;

	[ReadOnly]
	public bool vrHandle_IsHolding;

	private Transform vrHandle_HelpPoint;

	private Transform vrHandle_HelpPointer;

	private float vrHandle_PrevAngle;

	public float vrHandle_DiffAngle;

	/// <summary>
	/// A rolling window of up to 20 recent handle angle changes used for smoothing.
	/// </summary>
	public List<float> vrHandle_History = new List<float>();

	public float vrHandle_ModelRotateOffset;

	public enum ReelType
	{
		STANDARD,
		LINE_COUNTER,
		GROUND,
		FLY,
		WATER,
		BAIT_CAST
	}

	public enum DragType
	{
		FRONT,
		BACK,
		STAR,
		CENTRIFUGAL
	}
}
