/*
 * Switches its own collider off at startup; its collision and trigger handlers do nothing.
 */
using UnityEngine;
using BitStrap;

public class FishingNetCollider : MonoBehaviour {
	public FishingNet fishingNet;
	
	void Start () {
		GetComponent<Collider>().enabled = false;
	}

	void OnCollisionEnter(Collision col) {
	}

	void OnTriggerEnter(Collider col) {
	}
}
