/*
 * Shows a highlight while a hooked fish, meaning one with storedBait, is inside the net in manual
 * non-VR mode, and hides it when that fish leaves. meshCollider and fishingNet are filled only by
 * Initialize, yet Start and OnTriggerEnter read them.
 */
using UnityEngine;
using BitStrap;

public class FishingNetIndicator : MonoBehaviour {
	[ReadOnly]
	public FishingNet fishingNet;
	[ReadOnly]
	public MeshCollider meshCollider;
	public MeshRenderer renderer;

	public void Awake() {
	}

	public void Initialize() {
		meshCollider = GetComponent<MeshCollider>();
		fishingNet = GetComponentInParent<FishingNet>();
	}
	
	void Start () {
		meshCollider.gameObject.layer = LayerMask.NameToLayer("Default");
		GetComponent<MeshRenderer>().enabled = false;
		renderer.enabled = false;
	}

	/// <summary>
	/// Each enable starts with the highlight hidden.
	/// </summary>
	void OnEnable() {
		renderer.enabled = false;
		renderer.gameObject.layer = LayerMask.NameToLayer("Weapon");
	}
	
	void OnTriggerEnter(Collider col) {
		if(fishingNet.isAutomaticUpdate) { return; }
		if(col.gameObject.HasTag("FISH")) {
			Fish fish = col.gameObject.GetComponent<Fish>();
			if(fish && fish.storedBait && !VRManager.Instance.IsVRFishingNet()) {
				renderer.enabled = true;
				renderer.gameObject.layer = LayerMask.NameToLayer("Weapon");
			}
		}
	}

	/// <summary>
	/// Exit hides the highlight in every mode, including VR.
	/// </summary>
	void OnTriggerExit(Collider col) {
		if(col.gameObject.HasTag("FISH")) {
			Fish fish = col.gameObject.GetComponent<Fish>();
			if(fish && fish.storedBait) {
				renderer.enabled = false;
			}
		}
	}
}
