using UnityEngine;
using BitStrap;

/// <summary>
/// The float (bobber): its size and the burden it carries, the cast, and how deep it rides once
/// it lies on the water.
/// </summary>
public class FishingFloat : MonoBehaviour
{
    // Length in centimetres; burdens and mass in grams.
    public float length = 10f;
    public float optimalBurden = 5f;
    public float realMass = 2f;
    public Transform model;
    // How far the float sinks per gram over (or rises per gram under) its optimal burden.
    public float sinkPerGram = 0.005f;

    [ReadOnly]
    public float currentBurden;

    [HideInInspector]
    public FishingHands fishingHands;
    [HideInInspector]
    public Rigidbody rigidbody;

    [ReadOnly]
    public bool isOnWater;

    public void Initialize()
    {
        rigidbody = GetComponent<Rigidbody>();
        if (!model)
        {
            model = transform;
        }
        if (rigidbody)
        {
            rigidbody.mass = (realMass + currentBurden) * 0.001f;
        }
    }

    public void StartThrowFloat()
    {
        isOnWater = false;
    }

    public void ThrowFloat()
    {
        isOnWater = false;
        if (rigidbody)
        {
            rigidbody.isKinematic = false;
        }
    }

    public void ResetFloat()
    {
        isOnWater = false;
        if (fishingHands)
        {
            transform.parent = fishingHands.transform;
        }
        if (rigidbody)
        {
            // Back in the hands the float is held until the next cast.
            rigidbody.isKinematic = true;
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;
        }
    }

    // Height of the float on the water: at the surface with its optimal burden, lower when
    // overloaded and higher when underloaded, by at most half its length.
    float GetRidingHeight()
    {
        float halfLength = length * 0.01f * 0.5f;
        return Mathf.Clamp(-(currentBurden - optimalBurden) * sinkPerGram, -halfLength, halfLength);
    }

    void Update()
    {
        if (!fishingHands || Time.timeScale == 0)
        {
            return;
        }
        Bait.FollowCast(fishingHands, gameObject);
        // Once the cast has landed the float stays on the water, even where a taut line lifts it.
        bool wasOnWater = isOnWater;
        isOnWater = fishingHands.baitWasThrown && (isOnWater || transform.position.y <= length * 0.01f);
        if (isOnWater && !wasOnWater && rigidbody)
        {
            rigidbody.velocity = Vector3.zero;
        }
        // On the water the float leaves the hands, as the bait does.
        if (isOnWater && !wasOnWater && !Bait.UnderIce())
        {
            transform.parent = GameController.Instance.transform;
        }
        if (isOnWater && !wasOnWater && fishingHands.throwObject == gameObject)
        {
            fishingHands.ThrowObjectHitWater();
        }
    }

    void FixedUpdate()
    {
        if (!isOnWater || !rigidbody || rigidbody.isKinematic)
        {
            return;
        }
        // Buoyancy holds the float up and pulls it toward its riding height; the water damps it.
        rigidbody.AddForce(-Physics.gravity + Vector3.up * (GetRidingHeight() - transform.position.y) * 50f - rigidbody.velocity * 14f, ForceMode.Acceleration);
    }
}
