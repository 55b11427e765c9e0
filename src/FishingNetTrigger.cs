/*
 * Passes any hooked fish that enters this trigger to FishingNet.FishCatch. Both references are
 * looked up in Awake, before any trigger event can arrive.
 */
using UnityEngine;
using BitStrap;

public class FishingNetTrigger : MonoBehaviour {
	[ReadOnly]
	public FishingNet fishingNet;
	[ReadOnly]
	public MeshCollider meshCollider;

	public void Awake() {
		meshCollider = GetComponent<MeshCollider>();
		fishingNet = GetComponentInParent<FishingNet>();
	}
	
	void Start () {
		meshCollider.gameObject.layer = LayerMask.NameToLayer("Default");
	}

	void OnTriggerEnter(Collider col) {
		if(col.gameObject.HasTag("FISH")) {
			Fish fish = col.gameObject.GetComponent<Fish>();
			if(fish && fish.storedBait) {
				fishingNet.FishCatch(fish);
			}
		}
	}
}
