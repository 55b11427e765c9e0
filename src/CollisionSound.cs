/*
 * Supplies a uniformly random sound name from the list, since Random.Range's int upper bound is
 * exclusive.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollisionSound : MonoBehaviour {

    public List<string> soundNames = new List<string>();

	public string GetSound()
	{
        return soundNames[Random.Range(0, soundNames.Count)];
	}
}
