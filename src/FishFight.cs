using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class FishFight : Action
{
	public SharedGameObject bait;
	FishingPlayer fishingPlayer;
	
	Fish fish;

	public float fightForceMin = 0.1f;
	public float fightForceAvg = 0.5f;
	public float fightForceMax = 1.0f;
	public float fightForceGainSpeed = 1.3f;
	public float fightForceLooseSpeed = 1.3f;
	public float fightForceHoldHighTime = 0.2f;
	public float fightForceHoldAvgTime = 10f;
	public float fightForceHoldLowTime = 0.1f;
	public float fightForceChangeSpeed = 2f;

	float fightForce = 0.1f;
	float fightForceTimer = -1f;
	//0 max 1 max-avg 2 avg 3 avg-min 4 min
	int forceState;

	Vector3 moveDirection;

	bool dragMaxDirection;
	float dragMaxDirectionTimer;
	float dragMaxDirectionXTimer;
	float dragMaxDirectionXValue;

	float shallowWaterDepth = 1.5f;

	float dragChangeDirectionTimer = -1f;
	float changeDirectionTimer = -1f;

	public override void OnStart()
	{	
		base.OnStart();
		
		fish = transform.GetComponent<Fish>();
		fishingPlayer = fish.fishingPlayer;

		fightForceTimer = -1f;
		forceState = 0;

		fish.isJerked = false;
		fish.isInNetArea = false;
		fish.isOnGround = false;
		fish.StopSeeingBait();

		if(fish.storedBait.fishingHands.fishingRod.isOnRodStand)
		{
			Fish.jerkDuration = 15f;
			Fish.jerkDurationThreshold = 15f;
		}
		else 
		if(fish.storedBait.fishingHands.isGroundRig)
		{
			Fish.jerkDuration = 10f;
			Fish.jerkDurationThreshold = 10f;
		}
		else
		if(fish.storedBait.fishingHands.fishingFloat)
		{
			Fish.jerkDuration = 9f;
			Fish.jerkDurationThreshold = 7f;
		}
		else 
		{
			Fish.jerkDuration = 5f;
			Fish.jerkDurationThreshold = 5f;
		}
		
		fish.jerkTimer = Fish.jerkDuration;

		SetupDirection(true, false);

		dragMaxDirectionTimer = Time.time + UnityEngine.Random.Range(3f, 4f);
		dragMaxDirectionXTimer = UnityEngine.Random.Range(3f, 4f);

		if(fish.huntStyle == Fish.HuntStyle.PREDATOR && fish.storedBait.fishingHands.fishingLine.lineType == FishingLine.LineType.METAL_LEADER)
		{
			biteLineTimer = UnityEngine.Random.Range(4f, 10f);
		}

#if DEBUG
		Debug.Log("!!! FishFight OnStart " + fish.fishName + " " + fish.watchStyle);
		Debug.Log("!!! FishFight Equipment " + fishingPlayer.currentHands.fishingRod.name + " " + fishingPlayer.currentHands.bait.name + " " + fishingPlayer.currentHands.floatRopeDepth);
		Debug.Log("!!! isSpinningRig: " + fish.storedBait.fishingHands.isSpinningRig + 
			" | isFloatRig: " + fish.storedBait.fishingHands.isFloatRig + 
			" | isGroundRig: "+ fish.storedBait.fishingHands.isGroundRig +
			" | isFlyRig: "+ fish.storedBait.fishingHands.isFlyRig);
	#endif

		if(fish.catchStyleCurrent == Fish.CatchStyle.STOP)
		{
			fish.animController.ChangeAnimation(FishAnimationController.AnimType.TRYING_BAIT);
		}

		if(fish.storedBait.HasAnyLiveBait() || fish.fishingPlayer.IsTrolling())
		{
			fish.fishingPlayer.fishingController.MakeFirstJerk();
		}

		if(fish.fishingPlayer.boatSimulator != null && fish.storedBait.fishingHands.fishingRod.isOnRodStand)
		{
			fish.AttachToBoat(fish.fishingPlayer.boatSimulator);
		}

		fish.UpdateTargetSpeed();

		fish.DurabilityBoostAmountCurrent = 0;
		if(GlobalSettings.Instance != null && !GlobalSettings.Instance.playerSettings.IsCasual())
		{
			if(UnityEngine.Random.value < 0.75f)
				fish.DurabilityBoostAmountCurrent = 1;

			if(UnityEngine.Random.value < 0.30f)
				fish.DurabilityBoostAmountCurrent = 2;
		}
		else
		{
			if(UnityEngine.Random.value < 0.4f)
				fish.DurabilityBoostAmountCurrent = 1;
		}

#if DEBUG
		Debug.Log("!!! DurabilityBoostAmountCurrent " + fish.DurabilityBoostAmountCurrent + " Weight " + fish.Weight);
#endif

		fish.DurabilityBoostDistance = UnityEngine.Random.Range(10f, 35f);

		if(fish.fishSpawner != null)
			fish.fishSpawner.HideOtherDuringFight(fish, true);

	}

	[BitStrap.ReadOnly]
	public float biteLineTimer = -1f;

	public override TaskStatus OnUpdate()
    {
		if(Time.timeScale == 0)
		{
			return TaskStatus.Running;
		}

		if(fish.isReleasing)
		{
			return TaskStatus.Failure;
		}

		if(!fish.storedBait)
		{
			return TaskStatus.Failure;
		}

		if(!fish.storedBait.fishingHands)
		{
			return TaskStatus.Failure;
		}

		if(fish.isInNetArea)
		{
			return TaskStatus.Running;
		}

		if(fish.isOnGround)
		{
			return TaskStatus.Running;
		}

		if(fish.isJumping)
		{
			return TaskStatus.Running;
		}

		if(fish.isBoatUpdate)
		{
			return TaskStatus.Running;
		}

		if(!fish.isBaitUpdate && fishingPlayer.DragFishStrengthDiff >= 0f && fish.storedBait.fishingHands.fishingLine.looseTensionFactorColliders > 0.6f)
		{
			SetupDirection(false, true);
		}

		if(dragMaxDirectionTimer < Time.time)
		{
			dragMaxDirection = !dragMaxDirection;
			float t = Mathf.Lerp(1f, 6f, 1f - fish.AggressivenessFight);
			t += UnityEngine.Random.Range(0f, 2f);
			dragMaxDirectionTimer = Time.time + t;
		}

		dragMaxDirectionXTimer -= Time.deltaTime;

		if(fish.isJerked == false && fish.isFighting 
			&& !fish.storedBait.fishingHands.fishingRod.isOnRodStand)
		{
			fish.jerkTimer -= Time.deltaTime * (fish.pullForce > 0f ? 2f : 1f);

			if(fish.jerkTimer <= 0f)
			{
				fish.jerkTimer = 0f;
				if(!fish.storedBait.fishingHands.fishingFloat)
				{
					fish.targetDirection = (fish.Origin - transform.position).normalized;
				}
				fishingPlayer.LineBreak(Utilities.GetTranslation("HUD_MESSAGE/FISH_ESCAPED") + ".\n" + 
					Utilities.GetTranslation("HUD_MESSAGE/NO_JERK", false), 0.0f);
				return TaskStatus.Failure;
			}

			if(fish.catchStyleCurrent == Fish.CatchStyle.STOP)
			{
				return TaskStatus.Running;
			}
		}

		if(fish.isJerked == true && fish.isFighting && fish.jerkTimer < Fish.jerkDuration && fish.jerkTimer > Fish.jerkDurationThreshold)
		{
			fishingPlayer.LineBreak(Utilities.GetTranslation("HUD_MESSAGE/FISH_ESCAPED") + ".\n" + 
					Utilities.GetTranslation("HUD_MESSAGE/JERK_TOO_FAST", false), 0.0f);
			fish.targetDirection = (fish.Origin - transform.position).normalized;
			return TaskStatus.Failure;
		}

		fishingPlayer.floatCamera.TurnOn(false);


		if(fish.notPulling && !fish.isInNetArea && !UtilitiesInput.isReelingIn && !fish.storedBait.fishingHands.fishingRod.isOnRodStand)
		{
			fish.notPullingTimer -= Time.deltaTime;

			if(fish.notPullingTimer < 0f)
			{
				if(!GameController.Instance.fightTest)
				{
					fishingPlayer.LineBreak(Utilities.GetTranslation("HUD_MESSAGE/FISH_ESCAPED") + ".\n" + 
						Utilities.GetTranslation("HUD_MESSAGE/NOT_ENOUGH_TENSION", false), 0.0f);
					fish.targetDirection = (fish.Origin - transform.position).normalized;
					return TaskStatus.Failure;
				}
			}
		}

#region DURABILITY
		if(!fish.storedBait.fishingHands.fishingRod.isOnRodStand)
		{
			float subtractAmount = 0f;
			
			fish.DurabilityCurrent -= fish.DurabilityIdleSpeed * Time.deltaTime;
			subtractAmount += fish.DurabilityIdleSpeed;

			if(fishingPlayer.wasJustJerked && fish.storedBait.fishingHands.fishingLine.isLoose)
			{
				fish.DurabilityCurrent -= fish.DurabilityJerkFactor * fish.DurabilityStart;
				subtractAmount += fish.DurabilityJerkFactor;
			}

			float subtractByRotAndReelSpeed = 0f;
			float angleDiff = Vector3.Angle(moveDirection, fish.pullDirection);
			
			if(fish.pullForce < Mathf.Epsilon && fish.storedBait.fishingHands.fishingLine.stretchToDistance < 0.04f)
			{
				subtractByRotAndReelSpeed = 0f;
			}
			else
			{
				float fightReelingFactor = angleDiff / 180f;
				fish.fightLevel = fightReelingFactor;
				subtractByRotAndReelSpeed = fightReelingFactor;

				if(fish.pullForce < Mathf.Epsilon)
				{
					float factor = 0.05f + fish.storedBait.fishingHands.reel.GetDragForce() * 0.2f;
					subtractByRotAndReelSpeed *= factor;
				}

				subtractByRotAndReelSpeed = fish.storedBait.fishingHands.UpdateHandsRotationFactor(subtractByRotAndReelSpeed);

				subtractByRotAndReelSpeed = fish.storedBait.fishingHands.UpdateJerkFactor(subtractByRotAndReelSpeed);

				//unable to pull in
				if(fish.pullForce == 1f)
				{
					subtractByRotAndReelSpeed = 0.2f * fish.storedBait.fishingHands.UpdateReelSpeedFactor(subtractByRotAndReelSpeed);
				}
				else
				if(fish.pullForce > 0f)
				{
					subtractByRotAndReelSpeed = 0.4f * fish.storedBait.fishingHands.UpdateReelSpeedFactor(subtractByRotAndReelSpeed);
				}
			}

			fish.DurabilityCurrent -= subtractByRotAndReelSpeed * Time.deltaTime;
			subtractAmount += subtractByRotAndReelSpeed;


			GameController.Instance.hudManager.hudFishing.UpdateFishDurabilityDrain(subtractAmount);

			if(fish.DurabilityCurrent < Fish.DurabilityMin)
			{
				fish.DurabilityCurrent = Fish.DurabilityMin;
			}

		}
#endregion

		if(fish.isBaitUpdate)
		{
			return TaskStatus.Running;
		}

		
		if(fish.TerrainCollision() == false)
		{
			
		
		CalcFightForce();

		fish.fightForce = fightForce;

		float finalFightForce = fightForce;

		float durabilityFactor = fish.DurabilityCurrent / 40f;
		finalFightForce *= durabilityFactor;


		Vector3 reelingLineAwayTurningComponent = fish.pullDirection;
		if(fish.pullForce > 0f)
		{
			reelingLineAwayTurningComponent *= fish.pullForce;
			fish.animController.ChangeAnimation(FishAnimationController.AnimType.SWIM);
		}
		else
		{
			reelingLineAwayTurningComponent *= 0;
			fish.animController.ChangeAnimation(FishAnimationController.AnimType.SWIM);
		}

		Vector3 forceDirection = reelingLineAwayTurningComponent;
		forceDirection += moveDirection * finalFightForce;

		fish.targetDirection = forceDirection.normalized;

		if(changeDirectionTimer < Time.time)
		{
			SetupDirection(false, false);
		}

		}
		else
		{
			Vector3 forceDirection = fish.pullDirection * fish.pullForce;

			fish.targetDirection = forceDirection.normalized;

			if(fish.TerrainCollision())
			{
				fish.targetDirection = (fish.Origin - transform.position).normalized;
			}
			else
			{
				Debug.LogError("FISH FIGHT WTF?");
			}
		}

		fish.UpdateTargetSpeed();

		return TaskStatus.Running;
    }

    void CalcFightForce()
    {
		fightForceTimer -= Time.deltaTime;

		if(fightForceTimer <= 0f)
		{
			if(forceState == 0 || forceState == 4)
			{
				forceState = 2;
				
				fightForceTimer = fightForceHoldAvgTime;
				ChangeFightForce(fightForceAvg, fightForceChangeSpeed);
			}
			else if(forceState == 2)
			{
				float minDur = 0.25f;

				float maxDur = 0.70f;

				float min = Mathf.Lerp(minDur, maxDur, fish.DurabilityCurrentRatio);

				forceState = (UnityEngine.Random.Range(0f, 1f)) < min ? 0 
					: 4;

				fightForceTimer = forceState == 0 ? fightForceHoldHighTime : fightForceHoldLowTime;
				ChangeFightForce(forceState == 0 ? fightForceMax : fightForceMin, fightForceChangeSpeed);
			}

			fightForceTimer *= UnityEngine.Random.Range(0.7f, 1.3f);
		}

	}

	public void ChangeFightForce(float target, float speed)
	{
		LeanTween.value(fightForce, target, speed)
        .setOnUpdate((float val) =>
        {
			fightForce = val;
            
        });
	}

	//pick a random direction and hover around the area fish chose
	//including some time of being not active, but still turning
	public void SetupDirection(bool firstSetup, bool dragMax)
	{
		if(fish.storedBait == null)
		{
			Debug.LogError("fish.storedBait");
			return;
		}

		if(fish.pullForce > 1f)
		{
			return;
		}

		if(fish.isJumping)
		{
			return;
		}

		if(fish.isJerked == false && fish.catchStyleCurrent == Fish.CatchStyle.STOP)
		{
			return;
		}

		if(firstSetup)
		{
			if(fish.catchStyleCurrent == Fish.CatchStyle.DOWN)
			{
				float x = 80f;
				float y = 0;

				Vector3 moveDirection = (fishingPlayer.transform.position);
				moveDirection.y = 0;

				moveDirection = (transform.position - moveDirection).normalized;
				moveDirection = Utilities.RotateVector(moveDirection, new Vector3(x, y, 0f));

				this.moveDirection = moveDirection;
				
				changeDirectionTimer = Time.time + UnityEngine.Random.Range(2.4f, 2.5f);;
			}
			
			return;
		}
		
		if(fish.changeDirectionTimer > 0f)
		{
			return;
		}

		fish.changeDirectionTimer = fish.changeDirectionDelay;

		if(dragChangeDirectionTimer > 0f)
		{
			dragChangeDirectionTimer -= Time.deltaTime;
			if(dragChangeDirectionTimer < 0f)
				dragChangeDirectionTimer = 0f;
		}

		if(fish.TerrainCollision() == false && !dragMax)
		{
			Vector3 moveDirection = fishingPlayer.transform.position;
			moveDirection.y = transform.position.y;

			moveDirection = (transform.position - moveDirection).normalized;
			float x = UnityEngine.Random.Range(10f, 60f) * fish.DepthAggressivenessFight;
			if(UnityEngine.Random.Range(0f, 1f) < 0.5f)
				x *= -1f;

			float y = UnityEngine.Random.Range(-90f, 90f) * (0.5f + fish.FromPlayerAggressiveness);
			
			moveDirection = Utilities.RotateVector(moveDirection, new Vector3(x, y, 0f));

			moveDirection = fish.UpdateRotationDepthStyle(moveDirection, fish.fightDepthStyle, fish.fightDepthLevel);

			this.moveDirection = moveDirection;
			
			float t = Mathf.Lerp(0.5f, 3f, 1f - fish.AggressivenessFight);
			t += UnityEngine.Random.Range(0f, 2f);
			changeDirectionTimer = Time.time + t;
			
		}
		else
		if(dragMax)
		{
			if(dragChangeDirectionTimer <= 0f)
			{
				Vector3 moveDirection = fishingPlayer.transform.position;
				moveDirection.y = transform.position.y;

				moveDirection = (transform.position - moveDirection).normalized;

				float x = dragMaxDirectionXValue;
				float y = UnityEngine.Random.Range(93f, Mathf.Lerp(93f, 130f, fish.FromPlayerAggressiveness));

				if(dragMaxDirection)
					y *= -1f;

				if(dragMaxDirectionXTimer < 0f)
				{
					x = UnityEngine.Random.Range(10f, 60f) * fish.DepthAggressivenessFight;
					
					if(UnityEngine.Random.Range(0f, 1f) < 0.5f)
						x *= -1f;

					dragMaxDirectionXTimer = UnityEngine.Random.Range(1f, 8f);
					dragMaxDirectionXValue = x;
				}

				moveDirection = Utilities.RotateVector(moveDirection, new Vector3(x, y, 0));
			
				moveDirection = fish.UpdateRotationDepthStyle(moveDirection, fish.fightDepthStyle, fish.fightDepthLevel);

				this.moveDirection = moveDirection;

				dragChangeDirectionTimer = 0.1f;
				changeDirectionTimer = Time.time + UnityEngine.Random.Range(0.3f, 0.8f);
			}
			
		}
		else
		{
			#if DEBUG
				Debug.Log("TerrainCollision");
			#endif
		
			moveDirection = (fish.Origin - transform.position).normalized;
			changeDirectionTimer = Time.time + UnityEngine.Random.Range(3f, 4f);
		}
	}

	void CheckDurabilityBoost()
	{
		fish.DurabilityBoost();
	}
}
