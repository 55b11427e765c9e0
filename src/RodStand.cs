/*
 * A rod stand that the player places on the ground in front of them. Rods can be parked in its
 * slots and picked up again later. PutStand asks FindPutDownPosition for a spot and shows the
 * stand there. PutRod moves the player's rod into the nearest free RodPlace, and RodPlace.TakeRod
 * undoes that hand-over. rodPlacesOccupied counts parked rods: PutRod raises it, TakeRod lowers
 * it, and TakeStand resets it to zero. Initialize must run before RodStandTrigger uses
 * rodStandTrigger, because that is where the link is set up.
 */
using UnityEngine;
using System.Collections.Generic;
using BitStrap;

public class RodStand : MonoBehaviour
{
    /// <summary>
    /// One slot on the stand. A null fishingRod means the slot is free, and FindFreeRodPlace relies
    /// on this.
    /// </summary>
    [System.Serializable]
    public class RodPlace
    {
        [ReadOnly] public FishingRod fishingRod;
        public Transform rodNormalPosition; //full rotation rod transform
        public Transform rodElectronicPosition; //horizontal rod transform
        public Transform electronicIndicatorPosition;
        public GameObject electronicIndicatorHolderObject;
        public Collider rodTrigger;
        [ReadOnly] public RodStandTrigger rodStandTrigger;

        void Start()
        {
        }

        /// <summary>
        /// Gives the parked rod back to the player's hands and reverses what RodStand.PutRod set:
        /// parent, layer, bite indicator, movement speed and HUD.
        /// </summary>
        [Button]
        public void TakeRod()
        {
            // The trigger is switched off while the slot is empty and switched back on by PutRod,
            // so an empty slot cannot be interacted with.
            rodTrigger.enabled = false;
            if (VRManager.Instance.IsVRHoldRod())
                fishingRod.fishingHands.transform.parent = fishingRod.fishingHands.startParent;

            Debug.LogError("ROD_POD TakeRod: " + rodNormalPosition.name + " " + fishingRod.name + " set: " + fishingRod.fishingHands.equipmentSetId);
            fishingRod.fishingHands.HideHandsLayer(false);

            fishingRod.fishingPlayer.allowRun = false;
            // Taking a rod sets both the controller and the player's current acceleration to the y
            // value, and forbids running. PutRod sets the x value and allows running again.
            fishingRod.fishingPlayer.ufpsController.MotorAcceleration = fishingRod.fishingPlayer.currentMotorAcceleration = fishingRod.fishingPlayer.motorAccelerationValues.y;

            fishingRod.fishingPlayer.gameController.hudManager.ShowMessageWindow(false, string.Empty);

            if (fishingRod.fishingHands.biteIndicator)
            {
                fishingRod.fishingHands.biteIndicator.SetBellPosition(true); //should only return to the bell
                // A horizontal stand moved the electronic indicator onto the stand object, so here
                // it is put back under the rod and hidden.
                if (fishingRod.fishingHands.biteIndicator.indicatorType == BiteIndicator.IndicatorType.ELECTRONIC)
                {
                    fishingRod.fishingHands.biteIndicator.gameObject.transform.parent = fishingRod.transform;
                    fishingRod.fishingHands.biteIndicator.gameObject.SetActive(false);
                }
                fishingRod.fishingHands.biteIndicator.StopIndicating();
            }

            Utilities.SetLayerRecursively(fishingRod.gameObject, "Weapon");

            fishingRod.fishingHands.HideHandsCamera(false, true);

            if (electronicIndicatorHolderObject)
                electronicIndicatorHolderObject.SetActive(true);

            // The player's hands are switched to the hands that own this rod before TakeRod is
            // called on currentHands.
            if (fishingRod.fishingPlayer.currentHands != fishingRod.fishingHands)
                fishingRod.fishingPlayer.ChangeHandsRodStand(fishingRod.fishingHands);

            fishingRod.fishingPlayer.currentHands.TakeRod();
            fishingRod.ChangeBendWarpPosition(true);
            fishingRod.isOnRodStand = false;
            // If a fish is already hooked, the first jerk is made at once, and a boat that is set
            // to keep moving forward is stopped.
            if (fishingRod.fishingPlayer.HasFishOnCurrentRod())
            {
                fishingRod.fishingPlayer.fishingController.MakeFirstJerk();

                if (fishingRod.fishingPlayer.boatSimulator != null && fishingRod.fishingPlayer.boatSimulator.keepMovingForward)
                    fishingRod.fishingPlayer.boatSimulator.StopKeepMoving();
            }
            GameController.Instance.hudManager.ShowHudFishing(true);
            GameController.Instance.hudManager.hudBaits.Refresh(fishingRod.fishingHands);
            GameController.Instance.hudManager.UpdateControls();

            if (GlobalSettings.Instance)
                GlobalSettings.Instance.equipmentManager.currentEquipmentSetId = fishingRod.fishingHands.equipmentSetId;

            // The count is lowered on the stand referenced by FishingHands.rodStand, not through a
            // reference held by this slot.
            FishingHands.rodStand.rodPlacesOccupied--;

            // Clearing the rod comes last, because every step above reads it, and clearing it
            // marks the slot as free.
            fishingRod = null;
        }
    }

    public bool isBoatStand;
    public bool isAlwaysAvailableBoatStand;
    public List<RodPlace> rodPlaces = new List<RodPlace>();
    /// <summary>
    /// Number of slots that hold a rod. PutRod increments it, each RodPlace.TakeRod decrements it,
    /// and TakeStand sets it to 0.
    /// </summary>
    public int rodPlacesOccupied;
    [HideInInspector] public FishingPlayer fishingPlayer;
    public bool isHorizontal = true;
    public bool onlyOnTerrain = true;
    public float distanceFromPlayer = 1.3f;

    void Start()
    {
        Initialize();
    }

    /// <summary>
    /// Runs once: a non-null fishingPlayer marks the stand as done. If GameController.Instance is
    /// missing, fishingPlayer stays null and a later call runs the setup again.
    /// </summary>
    public void Initialize()
    {
        if (fishingPlayer != null)
            return;//already initialized

        if (GameController.Instance)
            fishingPlayer = GameController.Instance.fishingPlayer;

        // A ground stand is detached from its parent and hidden until PutStand places it. A boat
        // stand stays where it is and stays active.
        if (!isBoatStand)
        {
            transform.parent = null;
            gameObject.SetActive(false);
        }
        for (int i = 0; i < rodPlaces.Count; i++)
        {
            // Each slot's trigger collider must carry a RodStandTrigger component. That
            // component's interact distance is set to 1.7.
            rodPlaces[i].rodStandTrigger = rodPlaces[i].rodTrigger.GetComponent<RodStandTrigger>();
            rodPlaces[i].rodStandTrigger.InteractDistance = 1.7f;
        }
    }

    public void PutStand()
    {
        Vector3 putDownPosition = FindPutDownPosition();
        // FindPutDownPosition signals failure with a vector of -666 in every component, and it has
        // already shown the player a message.
        if (putDownPosition.y == -666)//failed to put down
            return;

        transform.parent = null;
        // Only the camera's yaw is copied, so the stand stays upright and faces the way the player
        // looks.
        transform.eulerAngles = new Vector3(0, fishingPlayer.ufpsCamera.transform.eulerAngles.y, 0);
        transform.position = putDownPosition;
        gameObject.SetActive(true);

        fishingPlayer.CameraLookAt(transform, Vector3.up * 1.2f, 0.5f);
    }

    public void TakeStand()
    {
        if (!gameObject.activeSelf)
            return;

        for (int i = 0; i < rodPlaces.Count; i++)
        {
            if (rodPlaces[i].fishingRod != null)
                rodPlaces[i].TakeRod();
        }
        // The counter is reset after every rod has been handed back, whatever the per-slot
        // decrements left.
        rodPlacesOccupied = 0;

        if (!isBoatStand)
            gameObject.SetActive(false);
    }

    /// <summary>
    /// Parks the rod in the free slot nearest the player. Returns false, with nothing changed, when
    /// every slot holds a rod.
    /// </summary>
    public bool PutRod(FishingRod fishingRod)
    {
        RodPlace rodPlace = FindFreeRodPlace();
        if (rodPlace == null)
            return false;

        Debug.LogError("ROD_POD PutRod: " + rodPlace.rodNormalPosition.name + " " + fishingRod.name + " set: " + fishingRod.fishingHands.equipmentSetId);
        rodPlace.fishingRod = fishingRod;

        // An electronic bite indicator on a horizontal stand uses the horizontal mount. Every
        // other rod uses the full-rotation mount.
        if (isHorizontal && fishingRod.fishingHands.biteIndicator && fishingRod.fishingHands.biteIndicator.indicatorType == BiteIndicator.IndicatorType.ELECTRONIC)
            fishingRod.transform.parent = rodPlace.rodElectronicPosition.transform;
        else
            fishingRod.transform.parent = rodPlace.rodNormalPosition.transform;

        // The rope and reel line are moved under the rod so they follow it to the stand.
        fishingRod.fishingHands.normalRope.transform.parent = fishingRod.transform;
        fishingRod.fishingHands.reelLineParent.transform.parent = fishingRod.transform;

        Utilities.SetLayerRecursively(fishingRod.gameObject, "Default");

        // The rod glides to its mount over 0.7 s, ending at the mount origin. A fly rod ends 0.55
        // lower and 0.02 back.
        Vector3 targetPosition = fishingRod.rodType == FishingRod.RodType.FLY_FISHING ? new Vector3(0, -0.55f, -0.02f) : Vector3.zero;
        LeanTween.moveLocal(fishingRod.gameObject, targetPosition, 0.7f).setOnComplete(() =>
        {
            if (!fishingRod.fishingHands.fishingFloat)//don't bring up bait (fix float fishing standing on underground)
                Utilities.CheckUndergroundAndFix(fishingRod.fishingHands.bait.transform);
        });
        // A line-counter reel is turned 180° about Y as it moves in, and any other reel is turned
        // to zero.
        if (fishingRod.fishingHands.reel.reelType == FishingReel.ReelType.LINE_COUNTER)
            LeanTween.rotateLocal(fishingRod.gameObject, new Vector3(0, 180, 0), 0.7f);
        else
            LeanTween.rotateLocal(fishingRod.gameObject, Vector3.zero, 0.7f);

        if (fishingRod.fishingHands.biteIndicator)
        {
            fishingRod.fishingHands.biteIndicator.SetBellPosition(false);
            if (isHorizontal && fishingRod.fishingHands.biteIndicator.indicatorType == BiteIndicator.IndicatorType.ELECTRONIC)
            {
                if (rodPlace.electronicIndicatorHolderObject)
                    rodPlace.electronicIndicatorHolderObject.SetActive(false);

                // The electronic indicator is taken onto the stand object and placed at the slot's
                // indicator point, and the slot's holder object is hidden.
                fishingRod.fishingHands.biteIndicator.gameObject.transform.parent = transform;
                fishingRod.fishingHands.biteIndicator.gameObject.transform.position = rodPlace.electronicIndicatorPosition.position;
                fishingRod.fishingHands.biteIndicator.gameObject.transform.rotation = rodPlace.electronicIndicatorPosition.rotation;
                fishingRod.fishingHands.biteIndicator.gameObject.SetActive(true);
            }
        }

        fishingRod.isOnRodStand = true;
        fishingRod.fishingHands.HideHandsLayer(true);
        Utilities.SetLayerRecursively(fishingRod.fishingHands.reelLineParent.gameObject, "Default");

        fishingPlayer.allowRun = true;
        fishingPlayer.ufpsController.MotorAcceleration = fishingPlayer.currentMotorAcceleration = fishingPlayer.motorAccelerationValues.x;

        if (VRManager.Instance.IsVRHoldRod())
            fishingRod.fishingHands.transform.parent = fishingPlayer.transform;

        GameController.Instance.hudManager.ShowHudFishing(false);
        GameController.Instance.hudManager.hudBaits.Refresh(fishingRod.fishingHands);

        // Enabling the trigger now lets RodStandTrigger offer this slot for taking the rod back.
        rodPlace.rodTrigger.enabled = true;
        rodPlacesOccupied++;
        return true;
    }

    /// <summary>
    /// Takes the rod from the first occupied slot in list order, not the nearest one.
    /// </summary>
    [Button]
    public void TakeFirstRod()
    {
        for (int i = 0; i < rodPlaces.Count; i++)
        {
            if (rodPlaces[i].fishingRod != null)
            {
                rodPlaces[i].TakeRod();
                return;
            }
        }
    }

    /// <summary>
    /// Does nothing if the slot is empty.
    /// </summary>
    public void TakeRod(int rodPlaceId)
    {
        if (rodPlaces[rodPlaceId].fishingRod != null)
            rodPlaces[rodPlaceId].TakeRod();
    }

    //============== functions ===================

    public Vector3 FindPutDownPosition()
    {
        // Returned on failure; PutStand checks only its y value.
        Vector3 skipPosition = Vector3.one * -666;

        // The ray starts distanceFromPlayer ahead and 1.5 up and is cast 2 down. With the player
        // at y 0, it reaches only y -0.5.
        Vector3 rayOrigin = fishingPlayer.transform.position + (fishingPlayer.GetForwardVector() * distanceFromPlayer);
        rayOrigin += Vector3.up * 1.5f;
        RaycastHit hit;

        // A stand cannot be put down while the player has a boat simulator.
        if (fishingPlayer.boatSimulator == null && Physics.Raycast(rayOrigin, Vector3.down, out hit, 2))
        {
            // The hit must be at or above y -0.4. For example, ground hit at -0.45 is rejected.
            if (hit.point.y >= -0.4f)
            {
                if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Terrain") ||
                    hit.collider.gameObject.HasTag("ROD_STAND"))
                {
                    // The hit must be on the Terrain layer or tagged ROD_STAND. With onlyOnTerrain
                    // set, the object must also have a Terrain component.
                    if (!onlyOnTerrain || hit.collider.gameObject.GetComponent<Terrain>())
                        return hit.point;
                }
            }
            if (hit.collider)
                Debug.Log("FindPutDownPosition false " + hit.point.y + " " + hit.collider.gameObject.name + " " + LayerMask.LayerToName(hit.collider.gameObject.layer));
        }
        
        // Every rejected case reaches this line, so the player always sees the cannot-place
        // message.
        GameController.Instance.hudManager.ShowMessage(Utilities.GetTranslation("HUD_MESSAGE/ROD_POD_CANT_PLACE"), 3.5f);
        return skipPosition;
    }

    public RodPlace FindFreeRodPlace()
    {
        RodPlace closestRodplace = null;
        // Slots farther than 9999 from the player are never chosen.
        float closestDistance = 9999;

        if (fishingPlayer == null)
            fishingPlayer = GameController.Instance.fishingPlayer;

        for (int i = 0; i < rodPlaces.Count; i++)
        {
            if (rodPlaces[i].fishingRod == null)
            {
                // Distance is measured from each slot's full-rotation mount to the player. For
                // example, free slots at 1.1 and 0.9 give the 0.9 slot.
                float distance = Vector3.Distance(rodPlaces[i].rodNormalPosition.position, fishingPlayer.transform.position);
                if (distance < closestDistance)
                {
                    closestRodplace = rodPlaces[i];
                    closestDistance = distance;
                }
            }
        }

        return closestRodplace;
    }

    //rod stand trigger
    public bool IsSeeingAnyRod()
    {
        // True when any slot's trigger currently has the player's focus.
        for (int i = 0; i < rodPlaces.Count; i++)
        {
            if (rodPlaces[i].rodStandTrigger.isSeeingMe)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Clears focus on every slot except placeId, so at most one slot's trigger stays focused.
    /// </summary>
    public void FixIsSeeing(int placeId)
    {
        for (int i = 0; i < rodPlaces.Count; i++)
        {
            if (i != placeId)
                rodPlaces[i].rodStandTrigger.isSeeingMe = false;
        }
    }
}
