using UnityEngine;
using System.Collections.Generic;

public class GasStove : MonoBehaviour
{

	public List<ParticleSystem> fireParticles = new List<ParticleSystem>();

	// we need to show the pan even when it's frying our food
	public Transform fryingPanParent;		// parent transform being anim by anim

	public GameObject fillet;				// fillet to show when we start frying

	public ParticleSystem fryParticles;		// particles of frying (steam, etc)

	public Transform panStartPosition;
	public Transform panFinishPosition;

	public Transform panMountPosition;

	public void PlayParticles(bool play)
	{
		// Fire systems play with their children included, so nested flames start too, while stop
		// is called with the default arguments.
		foreach(ParticleSystem particle in fireParticles)
		{
			if(play) particle.Play(true);
			else particle.Stop();
		}

		// The fry particles are optional, so a stove without them only toggles the fire.
		if(fryParticles)
		{
			if(play) fryParticles.Play();
			else fryParticles.Stop();
		}
	}
}
