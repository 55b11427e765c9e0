/*
 * Prepares an instantiated model for the preview. Awake disables it and caches optional
 * components. Initialize, called by ModelViewerManager after parenting, places it, turns off its
 * scripts, hides listed objects and applies type-specific setup, then enables it. LateUpdate
 * re-applies the offsets each frame and moves the parent toward the camera by zoom. The type
 * branches are checked in order (fish, swim animation, reel, rod, bait, line), and only the first
 * match runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModelViewerObject : MonoBehaviour
{
	public float zoom;
	[HideInInspector]
	public ModelViewerManager modelViewerManager;
	public Vector3 offsetPosition = Vector3.zero;
	public Vector3 offsetRotation = Vector3.zero;
	public List<GameObject> objectsToHide = new List<GameObject>();

	Fish fish;
	FishingReel reel;
	FishingRod rod;
	Bait bait;
	FishingLine fishingLine;
	FishAnimSwim fishAnimSwim;

	void Awake()
	{
		// Stays disabled so LateUpdate cannot run before Initialize sets modelViewerManager, which
		// it dereferences.
		enabled = false;
		fish = GetComponent<Fish>();
		reel = GetComponent<FishingReel>();
		rod = GetComponent<FishingRod>();
		bait = GetComponent<Bait>();
		fishingLine = GetComponent<FishingLine>();
		fishAnimSwim = GetComponent<FishAnimSwim>();
	}

	public void Initialize()
	{
		transform.localPosition = offsetPosition;
		transform.localEulerAngles = offsetRotation;

		// Every MonoBehaviour in the hierarchy, this one included, is disabled unless its object
		// carries a FishPartAnim. This component is re-enabled at the end.
		MonoBehaviour[] scripts = gameObject.GetComponentsInChildren<MonoBehaviour>();

		foreach (MonoBehaviour script in scripts)
		{
			if (script.GetComponent<FishPartAnim>() == null)
			{
				script.enabled = false;
			}
		}

		foreach (GameObject objectToHide in objectsToHide)
		{
			if (objectToHide)
			{
				objectToHide.SetActive(false);
			}
		}

		if (fish)
		{
			fish.stateIndicator.gameObject.SetActive(false);
			fish.modelNormal.SetActive(false);

			if (fish.waterInteractive)
			{
				fish.waterInteractive.gameObject.SetActive(false);
			}

			// The loop above disabled the swim animation, so it is switched back on before watch
			// mode starts.
			GetComponent<FishAnimationController>().fishAnimSwim.enabled = true;
			GetComponent<FishAnimationController>().StartWatchFish();
		}
		else if (fishAnimSwim)
		{
			fishAnimSwim.enabled = true;
		}
		else if (reel)
		{
			reel.line.gameObject.SetActive(false);
			reel.shortLine.gameObject.SetActive(false);
		}
		else if (rod)
		{
			if (rod.lineStatic)
			{
				rod.lineStatic.gameObject.SetActive(false);
			}

			if (rod.lineStaticTop)
			{
				rod.lineStaticTop.gameObject.SetActive(false);
			}

			if (rod.rodEndPosition)
			{
				rod.rodEndPosition.gameObject.SetActive(false);
			}

			if (rod.rodPhysics)
			{
				rod.rodPhysics.gameObject.SetActive(false);
			}
		}
		else if (bait)
		{
			// Scale lerps from 0.4 to 1.1 by average size over 16: an average of 8 gives 0.75, and
			// 16 or more gives 1.1 because Lerp clamps.
			transform.localScale = Vector3.one * Mathf.Lerp(0.4f, 1.1f, Utilities.GetAverage(
			                           modelViewerManager.equipmentObject.sizes) / 16f);
			bait.Initialize();
			bait.baitAnimation.ResetMovingParts();
			bait.FixHooksPosition();
		}
		else if (fishingLine)
		{
			fishingLine.model.SetActive(true);
			fishingLine.UpdateModelViewer();
		}

		enabled = true;
	}

	public void LateInitialize()
	{
		if (bait)
		{
		}
	}

	void LateUpdate()
	{
		// Re-applied every frame, overriding any movement of the model itself.
		transform.localPosition = offsetPosition;
		transform.localEulerAngles = offsetRotation;
		
		// Resetting first takes the camera direction from the parent's rest point. The parent then
		// sits zoom units toward the camera, for example half a unit for zoom 0.5.
		transform.parent.localPosition = new Vector3(0f, 0f, 0f);

		Vector3 zoomDir = (modelViewerManager.modelCamera.transform.position - transform.parent.position).normalized;
		transform.parent.localPosition = Vector3.zero + zoomDir * zoom;
		
		if (bait)
		{
			bait.baitAnimation.ResetMovingParts();
			bait.FixHooksPosition();

			// A negative sizeScaleFactor scales the offset by its magnitude; for example, -2
			// doubles it.
			if (bait.sizeScaleFactor < 0)
			{
				transform.localPosition = offsetPosition * -bait.sizeScaleFactor;
			}
		}
	}
}
