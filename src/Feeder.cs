/*
 * Drives a feeder mounted on the fishing line. Initialize copies the equipped feeder bait's
 * material and fish preferences onto this object's Boilie, and must run first, since it sets the
 * references and start scales the other methods use. Update then drains a timer while the bait is
 * in water, shrinking the visible bait and finally switching the feeder off. UpdateFeederPosition
 * places the feeder on the underwater line view or next to the bait, TurnOn toggles particles and
 * the attraction box, and PulledFromWater charges one bait unit to refill or marks the bait used
 * up. The WEIGHT type, and any feeder without bait, skips bait handling.
 */
using System;
using System.Collections.Generic;
using BitStrap;
using UnityEngine;

public class Feeder : MonoBehaviour
{
	static Action petalAction;
	static Action blaggerAction;

	public FeederType feederType;
	public Vector3 idleRotation = Vector3.zero;
	public Vector3 onLineRotation = Vector3.zero;
	public MeshRenderer baitRenderer;
	public ParticleSystem baitParticles;

	public float duration = 5;
	public float multiplier = 1;
	/// <summary>
	/// Bait time left in seconds, which Initialize and ResetFeederBait reset to duration.
	/// </summary>
	public float timer = 1;

	[HideInInspector]	public Vector3			startBaitScale = Vector3.one;
	[ReadOnly]			public Vector3			startScale = Vector3.one;
	[HideInInspector]	public FishingPlayer	fishingPlayer;
	[HideInInspector]	public FishingHands		fishingHands;
	[HideInInspector]	public Boilie			boilie;
	[HideInInspector]	public EquipmentObject	feederBaitEquipmentObject;
	[ReadOnly]			public Boilie			feederBait;

	public void Initialize ()
	{
		fishingPlayer = GameController.Instance.fishingPlayer;

		if (feederType != FeederType.WEIGHT)
		{
			boilie = GetComponent<Boilie> ();
			startBaitScale = baitRenderer.transform.localScale;
			//add bait
			if (feederBaitEquipmentObject != null && feederBaitEquipmentObject.prefab)
			{
				feederBait = feederBaitEquipmentObject.prefab.GetComponent<Boilie> ();
			}
			if (feederBait) 
			{
				baitRenderer.material = feederBait.ballModel.GetComponent<MeshRenderer> ().sharedMaterial;
				// Replaces rather than merges, so fish respond only to the loaded bait's
				// preferences.
				boilie.fishLikesParams.fishInterests.Clear();
				boilie.fishLikesParams.fishInterests.AddRange(feederBait.fishLikesParams.fishInterests);
			}
			else
			{
				// With no bait loaded, the bait mesh is hidden.
				baitRenderer.enabled = false;
			}
			baitParticles.startColor = baitRenderer.material.color;
			baitParticles.Stop (true);
		}

		startScale = transform.localScale;
		timer = duration;
		Utilities.SetLayerRecursively (gameObject, "Weapon");
	}

	void Update ()
	{
		// Without bait there is nothing to drain or show.
		if(feederType == FeederType.WEIGHT || feederBait == null) return;

		if ( !fishingPlayer || !fishingHands || !fishingHands.bait.isOnWater)
		{
			boilie.attractCollider.gameObject.SetActive (false);
			baitParticles.gameObject.SetActive (false);
			return;
		}

		// While the game is paused, nothing drains.
		if (Time.timeScale == 0)
			return;

		if (timer <= 0) 
			return;

		// Bait particles are visible only while the underwater camera is on.
		baitParticles.gameObject.SetActive(fishingPlayer.underwaterCamera.isTurnedOn);

		if (boilie.attractCollider.gameObject.activeSelf)
		{
			// Each fish counted by the Boilie speeds the drain by 20%, so with two fish a 5 s
			// feeder empties in about 3.6 s.
			timer -= Time.deltaTime * (1f + .2f * boilie.fishCounter);
		}

		//jerk timer
		if (fishingPlayer.fish != null && fishingPlayer.fish.isJerked)
		{
			// A jerked fish makes the timer drain 50 times faster, so a full 5 s feeder empties
			// within about a tenth of a second.
			timer -= Time.deltaTime * 50;
		}

		if (timer <= 0)
		{
			timer = 0;
			TurnOn (false);
			// The empty message appears only when no fish is hooked.
			if (fishingPlayer.fish == null) HUDManager.Instance.ShowMessage (Utilities.GetTranslation("HUD_MESSAGE/FEEDER_EMPTY"), 3.5f);
		}

		// The bait mesh shrinks with the time left, so 2.5 of 5 seconds gives half the start
		// scale.
		baitRenderer.transform.localScale = startBaitScale * ( (timer ) / (duration) );
	}

	public void UpdateFeederPosition(bool underwater)
	{
		if (fishingHands == null) return;

		// Scale is restored before reparenting and placement.
		transform.localScale = startScale;

		if (underwater)
		{
			transform.parent = fishingPlayer.underwaterCamera.lineUnderwater.transform.parent;
			transform.localPosition = new Vector3 (0, 0, .2f);
			transform.localEulerAngles = onLineRotation;
			if(feederType == FeederType.CAGE)
				transform.localEulerAngles += new Vector3(0, UnityEngine.Random.Range(20f, 70f) * ( (UnityEngine.Random.Range(0f, 1f) > .5f) ? 1 : -1 ), 0);
		}
		else
		{
			if (fishingHands.baitWasThrown)
			{
                if (transform.parent != GameController.Instance.transform) transform.parent = GameController.Instance.transform;

				// After the cast, the feeder sits 0.2 units from the bait toward the rod tip.
				transform.position = fishingHands.bait.transform.position + (fishingHands.fishingRod.rodEndPosition.position - fishingHands.bait.transform.position).normalized * .2f;
				transform.rotation = fishingHands.bait.transform.rotation;
            }
			else
			{
				if (transform.parent != fishingHands.fakeStraightLine.transform.parent) transform.parent = fishingHands.fakeStraightLine.transform.parent;

				// Before the cast, the feeder sits along the straight line's forward axis, 0.2
				// units short of the bait.
				transform.localPosition = Vector3.forward * (Vector3.Distance(fishingHands.fishingRod.rodEndPosition.position, fishingHands.bait.transform.position) - .2f);
				transform.localEulerAngles = idleRotation;
				// Roll is zeroed in world space after the idle rotation is applied.
				transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
        	}
		}
	}

	public void TurnOn(bool turnOn)
	{
		if(feederType == FeederType.WEIGHT || feederBait == null) return;

		if (transform.parent == null)
		{
			// A feeder with no parent is hidden, but the particle and attraction box changes below
			// still run.
			gameObject.SetActive (false);
		}

		if (turnOn && !baitParticles.isPlaying)
		{
			baitParticles.Play (true);
		}
		if (!turnOn && baitParticles && baitParticles.isPlaying)
		{
			baitParticles.Stop (true);
		}

		if (boilie) boilie.attractCollider.gameObject.SetActive (turnOn);
		// Keeps the attraction box on the Boilie layer.
		Utilities.SetLayerRecursively (boilie.attractCollider.gameObject, LayerMask.NameToLayer("Boilie"));
	}

	public void ResetFeederBait(bool useUp)
	{
		if (useUp)
		{
			timer = 0;
			baitRenderer.transform.localScale = Vector3.zero; //value based on "timer"
		}
		else
		{
			timer = duration;
			baitRenderer.transform.localScale = startBaitScale;
		}
	}

	public void PulledFromWater()
	{
		// Bait counts as used only when less than 80% of its time remains, which with duration 5
		// means the timer is under 4.
		if (feederBaitEquipmentObject != null && ( timer / duration) < .8f)
		{
			// When the stock is at zero, the feeder is marked used up and the bait unequipped.
			// Otherwise one unit is taken and the feeder is refilled.
			if (feederBaitEquipmentObject.amount <= 0)
			{
				feederBaitEquipmentObject.amount = 0;
				if (GlobalSettings.Instance)
				{
					GlobalSettings.Instance.equipmentManager.UnequipObject(EquipmentObject.EquipmentType.FEEDER_BAIT, -1);
				}
				// The message waits five seconds while a fishing message is showing, and otherwise
				// a tenth of a second.
				LeanTween.delayedCall(HUDManager.Instance.fishingMessageText.gameObject.activeInHierarchy ? 5f : .1f, () => { HUDManager.Instance.ShowMessage(Utilities.GetTranslation("HUD_MESSAGE/FEEDER_EMPTY"), 3.5f); });
				ResetFeederBait(true);
			}
			else
			{
				feederBaitEquipmentObject.amount--;
				LeanTween.delayedCall(HUDManager.Instance.fishingMessageText.gameObject.activeInHierarchy ? 5f : .1f, () => { HUDManager.Instance.ShowMessage(Utilities.GetTranslation("HUD_MESSAGE/FEEDER_REFILL"), 3.5f); });
				ResetFeederBait(false);
			}
			if (GlobalSettings.Instance)
			{
				GlobalSettings.Instance.equipmentManager.Save();
			}
			
		}
	}

	public enum FeederType
	{
		METHOD,
		CAGE,
		SPRING,
		WEIGHT
	}
}
