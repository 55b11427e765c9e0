/*
 * Slides the object along its local x as the camera moves away from its starting point. When the
 * camera is within the minimum distance, it snaps back to its start. Start records both positions
 * and the camera once.
 */
using UnityEngine;

public class PositionToCameraDistance : MonoBehaviour
{
	public Vector2 positionMinMax = new Vector2(0, 0);
	public Vector2 distanceMinMax = new Vector2(0, 100);
	[HideInInspector] public Transform cameraTransform;
	[BitStrap.ReadOnly] public Vector3 startGlobalPosition = Vector3.zero;
	[BitStrap.ReadOnly] public Vector3 startLocalPosition = Vector3.zero;
	[BitStrap.ReadOnly] public float distance;
	[BitStrap.ReadOnly] public float distanceMinMaxDiff;

	void Start()
	{
		startGlobalPosition = transform.position;
		startLocalPosition = transform.localPosition;
		distanceMinMaxDiff = distanceMinMax.y - distanceMinMax.x;
		cameraTransform = GameController.Instance.fishingPlayer.ufpsCamera.transform;
	}

	void Update()
	{
		distance = Vector3.Distance(startGlobalPosition, cameraTransform.position);

		if (distance > distanceMinMax.x)
		{
			var localPosition = transform.localPosition;
			// Mathf.Lerp clamps t to 0..1. Example: with distances 0..100 and positions 0..2, a
			// distance of 50 gives t = 0.5 and an offset of 1, so x is the start x minus 1.
			localPosition.x = startLocalPosition.x - Mathf.Lerp(
				positionMinMax.x,
				positionMinMax.y,
				(distance - distanceMinMax.x) / distanceMinMaxDiff);
			transform.localPosition = localPosition;
		}
		else
		{
			transform.position = startGlobalPosition;
		}
	}
}
