/*
 * Models a throwable charge. Throw enables physics and starts the fuse counted down in Update,
 * while collisions or touching water can set it off earlier, depending on two flags. Explode runs
 * once, guarded by hasExploded. Below the water line it spawns the water burst, kills each Fish
 * within range on the fish layer and can show a sphere marking the blast radius. In every case it
 * then plays the default burst, hides the model, freezes the body, disables its collider and
 * destroys the object eight seconds later.
 */
using UnityEngine;
using BitStrap;


public class Explosive : MonoBehaviour {
    public ParticleSystem   particleExplosionDefault;
    public ParticleSystem   particleExplosionWater;
    public ParticleSystem   particleHitWater;
    public GameObject       model;
    public GameObject       pin;
    public GameObject       explosionArea;
    public float            range = 10;
    public bool             showExplosionArea = true;
	public string           soundExplosion = "Explosion_01";
	public string           soundExplosionWater = "Explosion_Water_01";
	public string           soundRemovePin = "Explosive_Pin_01";
    public string           soundCollision = "Explosive_Collision_01";
    /// <summary>
    /// -1 sets every bit, so by default the overlap test covers all layers.
    /// </summary>
    public LayerMask        fishLayer = -1;
	[HideInInspector]		public bool isThrown = false;
	[HideInInspector]		public bool hasExploded = false;
    [HideInInspector]       public bool hitWater = false;
    public bool             explodeOnCollision = true;
    public bool             explodeOnWaterCollision = false;
    /// <summary>
    /// Fuse time in seconds. A value of 0 or less disables the timed explosion.
    /// </summary>
    public float            explodeTime = 5;
    public float            waterDrag = 20;

    [HideInInspector]public Rigidbody rigidbody;

    public void Awake()
    {
        rigidbody = GetComponent<Rigidbody> ();

        // Hidden until an underwater blast shows it.
        explosionArea.SetActive(false);
    }

    public void Update()
    {
        // Nothing counts down or checks for water before Throw sets isThrown.
        if (!hasExploded && isThrown) {
            
            if (explodeTime > 0)
            {
                explodeTime -= Time.deltaTime;
                // Clamped to zero so this countdown branch is skipped on later frames.
                if (explodeTime <= 0)
                {
                    explodeTime = 0;
                    Explode();
                }
            }

            if (!hitWater) {
                // The water surface is taken to be at y 0.
                if (transform.position.y <= 0) {
					AudioController.Play ("Explosive_HitWater_01", transform);
                    if (explodeOnWaterCollision)
                    {
                        Explode();
                    }
                    else
                    {
						// Without an explosion, heavy drag slows the sinking instead.
						rigidbody.drag = waterDrag;
                    }
                    var instance = Instantiate(particleHitWater);
                    instance.transform.parent = this.transform;
                    instance.transform.position = new Vector3(transform.position.x, .0f, transform.position.z);
                    instance.transform.eulerAngles = new Vector3(-90, 0, 0);
                    instance.Play(true);
                    // Set once so the splash sound and particles play a single time.
                    hitWater = true;
                }
            }
        }
    }

	public void Throw()
	{
		rigidbody.isKinematic = false;
		rigidbody.useGravity = true;
		AudioController.Play("Explosive_Throw_01", transform);
		isThrown = true;
	}

	public void RemovePin()
	{
		if (pin)
		{
			pin.SetActive(false);
			AudioController.Play(soundRemovePin, transform);
		}
	}

    public void OnCollisionEnter(Collision col)
    {
        if (explodeOnCollision)
            Explode();

        // The collision sound is skipped once the charge is in water.
        if (!hitWater)
            AudioController.Play(soundCollision, transform);

        Debug.Log("Explosive collide with: " + col.gameObject.name + " at pos: " + transform.position.y);
    }

    [Button]
	public void Explode()
	{
		if (hasExploded) return;

        // In air only the sound plays here, and the default particle burst below follows in both
        // cases.
        if (transform.position.y > 0 && particleExplosionDefault)
        {
			AudioController.Play(soundExplosion, transform);
        }
		else if(transform.position.y <= 0 && particleExplosionWater)
		{
			var instance = Instantiate(particleExplosionWater);
			instance.transform.parent = this.transform;
			instance.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
			instance.transform.eulerAngles = new Vector3(-90, 0, 0);
			instance.Play(true);

			AudioController.Play(soundExplosionWater, transform);
			AudioController.Play(soundExplosion, transform, .5f);

			//kill every fish in radius
			Collider[] hitColliders = Physics.OverlapSphere(transform.position, range, fishLayer);
			for (int i = 0; i < hitColliders.Length; i++)
			{
				// Only colliders carrying a Fish component are killed, and other hits on the layer
				// are ignored.
				if ( hitColliders[i].GetComponent<Fish>() )
				{
					hitColliders[i].GetComponent<Fish>().Kill();
				}
			}

			if (showExplosionArea)
			{
				explosionArea.SetActive(true);
				// Scaled to twice the range on each axis, so range 10 gives 20, which matches the
				// blast diameter when the area mesh is one unit across.
				explosionArea.transform.localScale = new Vector3(range * 2, range * 2, range * 2);
			}
		}

		var instance2 = Instantiate(particleExplosionDefault);
		instance2.transform.parent = this.transform;
		instance2.transform.localPosition = Vector3.zero;
		instance2.transform.localRotation = Quaternion.identity;
		instance2.Play(true);

		model.SetActive(false);
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
		// Disabling the collider stops further OnCollisionEnter calls.
		GetComponent<Collider>().enabled = false;

		hasExploded = true;
        // The spawned particles are children of this object, so they are destroyed with it after
        // eight seconds.
        LeanTween.delayedCall(8f, () => { Destroy(this.gameObject); }  );
	}

}
