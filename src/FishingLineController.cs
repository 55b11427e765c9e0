/*
 * Picks the physics settings for each fishing-line segment from the line's current state, and
 * turns that segment's water-ripple effect on or off. GetSegmentParameters checks flying first,
 * then tension, then depth. Otherwise it blends the air and tight presets through BlendParameters,
 * which writes into the single shared ret instance. Float segments use their own pair of presets.
 */
using UnityEngine;
using System;

public class FishingLineController : MonoBehaviour {
	[Serializable]
	public class SegmentParameters {
		public float drag = 1f;
		public float angularDrag = 1f;
		public float swingLimit = 10f;
		public bool gravity = true;
		public float massNormal = 0.02f;
		public float massFloat = 0.05f;
	}

	
	public bool updateIceCollision;
	public ForceMode iceCollisionForceMode;
	[Space(10)]
	public float iceCollisionForce = 100f;
	public float underwaterThreshold;

	[HideInInspector]
	public FishingHands fishingHands;
	
	public Vector2 ropeFlyIncMargin = new Vector2(0.2f, 0.5f);
	public float ropeFlyNearMargin = 0.05f;
	public float ropeFlyNearMarginFloat = 0.1f;
	public float flyRateFactor = 1f;
	[Space(10)]
	public float ropeFishIncMargin = 0.1f;
	public float ropeFishFloatIncMargin = 0.1f;
	public float ropeProtectionMargin = 0.2f;
	public float ropeStretchThreshold = 5f;
	public float ropeStretchBreakThreshold = 5f;
	public float ropeStretchInstantBreakThreshold = 3f;
	public float fishingLineLooseThreshold = 1f;
	public float waterInteractiveMultiplier = 0.5f;
	[Space(10)]
	public float fishTargetSpeedPullMultiplier = 0.07f;

	[Header("Segment Parameters")]
	public float tightThreshold = 0.95f;
	public float nearSwingLimit = 50f;
	public float nearSwingDistance = 7f;
	public SegmentParameters idle = new SegmentParameters();
	public SegmentParameters near = new SegmentParameters();
	public SegmentParameters fly = new SegmentParameters();
	public SegmentParameters tight = new SegmentParameters();
	public SegmentParameters water = new SegmentParameters();
	public SegmentParameters air = new SegmentParameters();
	[Space(10)]
	public SegmentParameters floatWater = new SegmentParameters();
	public SegmentParameters floatFly = new SegmentParameters();

	[HideInInspector]
	public SegmentParameters ret = new SegmentParameters();

	void Start() {
		fishingHands = GetComponent<FishingHands>();
	}

	/// <summary>
	/// Priority runs flying, then tight, then underwater, then blended. With tightThreshold 0.95, a
	/// looseTensionFactor of 0.97 returns tight unchanged, while 0.5 gives a halfway blend of air
	/// and tight.
	/// </summary>
	public SegmentParameters GetSegmentParameters(PhysicsTools.Segment segment, int segmentId, float looseTensionFactor, float distance, bool isFlying) {
		if(segment.waterInteractive) {
			// The ripple effect shows only while the line is not flying, the segment is above y
			// -0.1 and it is among the first 30 segments; otherwise the multiplier drops to zero.
			segment.meshRenderer.enabled = !isFlying && segment.seg.transform.position.y > -0.1 && segmentId < 30;
			segment.waterInteractive.enabled = segment.meshRenderer.enabled;
			segment.waterInteractive.Multiplier = segment.meshRenderer.enabled ? waterInteractiveMultiplier : 0f;
		}
		
		if(isFlying) {
			return fly;
		}

		if(looseTensionFactor > tightThreshold) {
			return tight;
		}

		if(segment.seg.transform.position.y <= underwaterThreshold) {
			return water;
		}

		// The result is the shared ret object, so the next call overwrites it; read it before
		// asking about another segment.
		return BlendParameters(air, tight, looseTensionFactor, distance);
	}

	public SegmentParameters GetFloatSegmentParameters(PhysicsTools.Segment segment, float looseTensionFactor, bool isFlying) {
		// The choice depends only on isFlying.
		return isFlying ? floatFly : floatWater;
	}

	/// <summary>
	/// Numbers are interpolated linearly, while gravity switches at the midpoint: a blend of 0.5
	/// still takes s1.gravity, and 0.51 takes s2.gravity.
	/// </summary>
	public SegmentParameters BlendParameters(SegmentParameters s1, SegmentParameters s2, float blend, float distance) {
		ret.drag = Mathf.Lerp(s1.drag, s2.drag, blend);
		ret.angularDrag = Mathf.Lerp(s1.angularDrag, s2.angularDrag, blend);
		ret.swingLimit = Mathf.Lerp(s1.swingLimit, s2.swingLimit, blend);
		ret.gravity = blend > 0.5f ? s2.gravity : s1.gravity;
			
		ret.massNormal = Mathf.Lerp(s1.massNormal, s2.massNormal, blend);
		ret.massFloat = Mathf.Lerp(s1.massFloat, s2.massFloat, blend);

		// Near the rod the swing limit ignores the blend; with the defaults, a distance of 3 is
		// below 7, so swingLimit becomes 50.
		if(distance < nearSwingDistance) {
			ret.swingLimit = nearSwingLimit;	
		}

		return ret;
	}


}
