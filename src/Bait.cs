using System.Collections.Generic;
using UnityEngine;
using BitStrap;

/// <summary>
/// The hook or lure at the end of the line: its type and size, the bait parts put on a hook, the
/// water contact after a cast and the fish that holds it.
/// </summary>
public class Bait : MonoBehaviour
{
    // The order follows the hook lists of EquipmentManager; tab and list code compares through the
    // enum names, so only these values need to stay distinct.
    public enum BaitType
    {
        HOOK = 0,
        WOBBLER,
        SOFT_BAIT,
        SPINNER,
        SPOON,
        FLY,
        SAKURA_DLC_01
    }

    public enum FlyType
    {
        NONE = 0,
        DRY,
        WET,
        NYMPH,
        STREAMER
    }

    public BaitType baitType = BaitType.HOOK;
    public FlyType flyType = FlyType.NONE;
    public float valueMultiplier = 1f;

    [Header("Bait parts")]
    public int baitPartsMax = 1;
    public List<Transform> baitPartsPositions = new List<Transform>();
    [ReadOnly]
    public List<BaitPart> baitParts = new List<BaitPart>();

    [Header("Size")]
    // Fish length range used when no weight range comes from the hook size tables.
    public Vector2 fishLengthRange = Vector2.zero;
    [ReadOnly]
    public Vector2 fishWeightRang = Vector2.zero;
    [ReadOnly]
    public int hookSize = 0;
    public float sizeScaleFactor = 1f;

    [Header("Water")]
    public float targetHeight = -1f;
    public float targetSwimHeight = -0.5f;
    public float heightForce = 5f;
    public float nearPlayerDistance = 2.5f;
    public float visibleToFishDelay = 1f;

    [Header("Transforms")]
    public Transform catchPosition;
    public Rigidbody ropeRigidbody;

    [HideInInspector]
    public FishingHands fishingHands;
    [HideInInspector]
    public EquipmentObject equipmentObject;
    [HideInInspector]
    public Rigidbody rigidbody;
    [HideInInspector]
    public Collider collider;
    [HideInInspector]
    public BaitAnimation baitAnimation;
    [HideInInspector]
    public FishLikesParams fishLikesParams;
    [HideInInspector]
    public Vector3 prevPosition = Vector3.zero;

    [ReadOnly]
    public Fish fish;
    [ReadOnly]
    public bool isOnWater;
    [ReadOnly]
    public bool isNearPlayer;
    [ReadOnly]
    public float isVisibleToFishTimer = 0f;

    #region Initialize
    //-----------------------------------------------------------------------------
    // Initialize
    //-----------------------------------------------------------------------------
    public void Initialize()
    {
        rigidbody = GetComponent<Rigidbody>();
        collider = GetComponent<Collider>();
        baitAnimation = GetComponent<BaitAnimation>();
        fishLikesParams = GetComponent<FishLikesParams>();
        if (!catchPosition)
        {
            catchPosition = transform;
        }
        if (!ropeRigidbody)
        {
            ropeRigidbody = rigidbody;
        }
        prevPosition = transform.position;

        // Only the bait on the hands takes the equipped hook and its size; a display copy keeps
        // the prefab's values.
        if (fishingHands && fishingHands.equipmentManager && fishingHands.equipmentManager.currentSetSpecificParameters != null)
        {
            equipmentObject = fishingHands.equipmentManager.GetCurrentEquipment(EquipmentObject.EquipmentType.HOOK);
            hookSize = (int)fishingHands.equipmentManager.currentSetSpecificParameters.currentHookSize;
        }
        UpdateFishWeightRange();

        if (fishingHands)
        {
            welteriaStatistic.NewBaitSize(this);
        }
    }

    // The hook size indexes the weight table of the bait's kind: hooks, flies or lures.
    void UpdateFishWeightRange()
    {
        if (!GlobalSettings.Instance || !GlobalSettings.Instance.fishManager)
        {
            return;
        }
        FishManager fishManager = GlobalSettings.Instance.fishManager;
        List<Vector2> table = baitType == BaitType.HOOK ? fishManager.hookToFishWeight : (baitType == BaitType.FLY ? fishManager.flyToFishWeight : fishManager.lureToFishWeight);
        if (table != null && hookSize >= 0 && hookSize < table.Count)
        {
            fishWeightRang = table[hookSize];
        }
    }

    public bool CheckRequiredEquipment()
    {
        if (!fishingHands || !fishingHands.equipmentManager)
        {
            return true;
        }
        return fishingHands.equipmentManager.GetCurrentEquipment(EquipmentObject.EquipmentType.HOOK) != null;
    }
    #endregion

    #region Bait parts
    //-----------------------------------------------------------------------------
    // Bait parts
    //-----------------------------------------------------------------------------
    // Each non-empty slot up to baitPartsMax gets a copy of its prefab; baitPosition keeps the
    // slot number so an eaten part can be unequipped from the right slot.
    public void InitBaitParts(List<BaitPart> prefabs)
    {
        for (int i = 0; i < baitParts.Count; i++)
        {
            if (baitParts[i])
            {
                Destroy(baitParts[i].gameObject);
            }
        }
        baitParts.Clear();

        if (prefabs == null)
        {
            return;
        }
        for (int i = 0; i < prefabs.Count && i < baitPartsMax; i++)
        {
            if (prefabs[i] == null)
            {
                continue;
            }
            BaitPart part = Instantiate(prefabs[i]);
            Transform parent = i < baitPartsPositions.Count && baitPartsPositions[i] ? baitPartsPositions[i] : transform;
            part.transform.parent = parent;
            part.transform.localPosition = Vector3.zero;
            part.transform.localRotation = Quaternion.identity;
            part.baitParent = this;
            part.baitPosition = i;
            baitParts.Add(part);
        }
    }

    public void DestroyBaitPart(int position)
    {
        for (int i = 0; i < baitParts.Count; i++)
        {
            if (baitParts[i] && baitParts[i].baitPosition == position)
            {
                Destroy(baitParts[i].gameObject);
                baitParts.RemoveAt(i);
                return;
            }
        }
    }

    public bool HasAnyBaitParts()
    {
        for (int i = 0; i < baitParts.Count; i++)
        {
            if (baitParts[i])
            {
                return true;
            }
        }
        return false;
    }

    // A live bait part is one whose id marks it as live.
    public bool HasAnyLiveBait()
    {
        for (int i = 0; i < baitParts.Count; i++)
        {
            if (baitParts[i] && baitParts[i].id.ToUpperInvariant().Contains("LIVE"))
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region Fish
    //-----------------------------------------------------------------------------
    // Fish
    //-----------------------------------------------------------------------------
    // 0 when the fish fits the bait size, -1 when it is too small and 1 when it is too big. The
    // HUD hint counter adds up the misses (up to hookSizeInfoMax either way); a fitting
    // evaluation moves it back toward zero.
    const int hookSizeInfoMax = 10;

    public int CheckFishSize(Fish fishToCheck)
    {
        if (GameController.Instance && GameController.Instance.alwaysWantBaitSize)
        {
            return 0;
        }

        int result = 0;
        if (fishWeightRang.y > 0f)
        {
            if (fishToCheck.Weight < fishWeightRang.x)
            {
                result = -1;
            }
            else if (fishToCheck.Weight > fishWeightRang.y)
            {
                result = 1;
            }
        }
        else if (fishLengthRange.y > 0f)
        {
            if (fishToCheck.Length < fishLengthRange.x)
            {
                result = -1;
            }
            else if (fishToCheck.Length > fishLengthRange.y)
            {
                result = 1;
            }
        }

        if (result != 0 && HUDManager.Instance)
        {
            HUDManager.Instance.hookSizeInfoCounter = Mathf.Clamp(HUDManager.Instance.hookSizeInfoCounter + result, -hookSizeInfoMax, hookSizeInfoMax);
        }
        return result;
    }

    // Hooks taste of their best bait part (nothing without one); lures use their own interest.
    public float CheckTaste(Fish fishToCheck)
    {
        if (baitType == BaitType.HOOK)
        {
            float taste = 0f;
            for (int i = 0; i < baitParts.Count; i++)
            {
                if (baitParts[i] && baitParts[i].fishLikesParams)
                {
                    taste = Mathf.Max(taste, baitParts[i].GetFishInterest(fishToCheck.species));
                }
            }
            return taste;
        }
        return fishLikesParams ? fishLikesParams.GetFishInterest(fishToCheck.species) : 1f;
    }

    // The hooked bait is held in the fish's mouth by a joint, and let go with the fish.
    public void SetFish(Fish newFish)
    {
        fish = newFish;
        ConfigurableJoint joint = GetComponent<ConfigurableJoint>();
        if (joint)
        {
            Destroy(joint);
        }
        if (fish && fish.mouth && fish.rigidbody)
        {
            joint = gameObject.AddComponent<ConfigurableJoint>();
            joint.autoConfigureConnectedAnchor = false;
            joint.connectedBody = fish.rigidbody;
            joint.connectedAnchor = fish.transform.InverseTransformPoint(fish.mouth.position);
        }
    }
    #endregion

    #region Throw
    //-----------------------------------------------------------------------------
    // Throw
    //-----------------------------------------------------------------------------
    public void StartThrowBait()
    {
        isOnWater = false;
        isNearPlayer = false;
        SetFish(null);
        if (baitAnimation)
        {
            baitAnimation.StopAnimation();
        }
    }

    public void ThrowBait()
    {
        isOnWater = false;
        // On a float rig the bait is let go hanging under its float by the float's depth.
        if (fishingHands && fishingHands.fishingFloat)
        {
            transform.position = fishingHands.fishingFloat.transform.position + Vector3.down * fishingHands.floatRopeDepth;
        }
        prevPosition = transform.position;
        if (rigidbody)
        {
            rigidbody.isKinematic = false;
        }
        if (collider)
        {
            collider.enabled = true;
        }
    }

    public void ResetBait()
    {
        isOnWater = false;
        isNearPlayer = false;
        isVisibleToFishTimer = 0f;
        SetFish(null);
        if (fishingHands)
        {
            transform.parent = fishingHands.transform;
        }
        if (rigidbody)
        {
            // Back in the hands the bait is held at the rod until the next cast, under its float
            // by the float's depth.
            rigidbody.isKinematic = true;
            rigidbody.velocity = Vector3.zero;
            if (fishingHands && fishingHands.fishingRod)
            {
                transform.position = fishingHands.fishingRod.baitThrowPosition.position + Vector3.down * (fishingHands.fishingFloat ? fishingHands.floatRopeDepth : 0f);
            }
            rigidbody.angularVelocity = Vector3.zero;
        }
        if (baitAnimation)
        {
            baitAnimation.StopAnimation();
        }
        prevPosition = transform.position;
    }
    #endregion

    #region Layers
    //-----------------------------------------------------------------------------
    // Layers
    //-----------------------------------------------------------------------------
    // The bait object and its renderers always move to the layer; the collider objects only
    // when includeColliders is set (the cast), so in the hands the physics layer is kept.
    public void UpdateLayers(string layer, bool includeColliders)
    {
        if (includeColliders)
        {
            Utilities.SetLayerRecursively(gameObject, layer);
            return;
        }
        int layerId = LayerMask.NameToLayer(layer);
        gameObject.layer = layerId;
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
        {
            r.gameObject.layer = layerId;
        }
    }

    public void FixHooksPosition()
    {
        if (!baitAnimation)
        {
            return;
        }
        foreach (BaitAnimation.MovingPart part in baitAnimation.movingParts)
        {
            if (part.rigidbody)
            {
                part.rigidbody.transform.localPosition = part.startPosition;
                part.rigidbody.transform.localEulerAngles = part.startRotation;
            }
        }
    }
    #endregion

    #region Update
    //-----------------------------------------------------------------------------
    // Update
    //-----------------------------------------------------------------------------
    void Update()
    {
        if (!fishingHands || Time.timeScale == 0)
        {
            return;
        }

        FollowCast(fishingHands, gameObject);

        // The water surface is at height 0; the bait counts as in the water only after a cast.
        bool wasOnWater = isOnWater;
        isOnWater = fishingHands.baitWasThrown && transform.position.y <= 0f;
        if (isOnWater && !wasOnWater)
        {
            HitWater();
        }

        isNearPlayer = false;
        if (isOnWater && !UnderIce() && fishingHands.fishingRod && fishingHands.fishingRod.ropeStartPosition)
        {
            Vector3 toRod = fishingHands.fishingRod.ropeStartPosition.position - transform.position;
            toRod.y = 0f;
            isNearPlayer = toRod.magnitude < nearPlayerDistance;
        }

        if (isVisibleToFishTimer > 0f)
        {
            isVisibleToFishTimer -= Time.deltaTime;
        }

        if (baitAnimation && fishingHands.fishingPlayer)
        {
            baitAnimation.UpdateAnimation();
        }
        prevPosition = transform.position;
    }

    void FixedUpdate()
    {
        if (!fishingHands || !isOnWater || fish || !rigidbody || rigidbody.isKinematic)
        {
            return;
        }
        // Floats hold the bait at their depth; a free bait is pushed toward its sink height,
        // or its swim height while it is retrieved. Under the ice it hangs on the line let down.
        if (!fishingHands.fishingFloat && !UnderIce())
        {
            float target = UtilitiesInput.isReelingIn ? targetSwimHeight : targetHeight;
            rigidbody.AddForce(Vector3.up * (target - transform.position.y) * heightForce);
        }
        if (baitAnimation && UtilitiesInput.isReelingIn)
        {
            baitAnimation.AddSwimForce();
        }
    }

    /// <summary>
    /// While the cast flies, the thrown tackle rides the hands' fake throw body, which carries the
    /// throw's force; the water stops it where it lands.
    /// </summary>
    public static void FollowCast(FishingHands hands, GameObject thrown)
    {
        Rigidbody fake = hands.throwFakeObject;
        Rigidbody body = thrown.GetComponent<Rigidbody>();
        if (!hands.baitWasThrown || hands.throwObject != thrown || !body || !fake || !fake.gameObject.activeSelf || fake.isKinematic)
        {
            return;
        }
        thrown.transform.position = fake.transform.position;
        body.velocity = fake.velocity;
    }

    // On the frozen lake the bait hangs in the hole right under the player's rod, on the line let
    // down through it.
    internal static bool UnderIce()
    {
        return GameController.Instance && GameController.Instance.iceLevel;
    }

    void HitWater()
    {
        isVisibleToFishTimer = visibleToFishDelay;
        // In the water the bait leaves the hands, as ChangeBait leaves it under the GameController:
        // hands put away (the rod on its pod) or walking off don't take it along.
        if (!UnderIce())
        {
            transform.parent = GameController.Instance.transform;
        }
        if (rigidbody)
        {
            rigidbody.velocity = Vector3.zero;
        }
        if (fishingHands.throwObject == gameObject)
        {
            fishingHands.ThrowObjectHitWater();
        }
        if (baitAnimation && baitAnimation.forceStrength.y > 0f)
        {
            baitAnimation.StartSwimForceCoroutine();
        }
        // A feeder on the line starts releasing its bait cloud in the water.
        if (fishingHands.feeder)
        {
            fishingHands.feeder.TurnOn(true);
        }
    }
    #endregion
}
