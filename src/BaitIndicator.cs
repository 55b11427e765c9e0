/*
 * Keeps a world-space marker over the bait, or over the hooked fish, on each LateUpdate while the
 * player is fishing with bait on the water and the rod off its stand, and shows the HUD tension
 * slider during that time. Until a fishing player with current hands is found, each frame calls
 * Initialize again. Position and scale follow different rules above water, where the marker grows
 * with distance to the indicator camera, and in the underwater camera view. In VR the marker faces
 * the active camera with its roll zeroed. Otherwise the marker is moved far below the scene and
 * the slider is hidden.
 */
using UnityEngine;

public class BaitIndicator : MonoBehaviour{

    public float lineScaleFactor = 1f;
    public float scaleFactor = 1f;
    public float scaleFactorVR = .24f;

    public Transform target;
    public Camera camera;
    public RectTransform pointerParent;
    public MeshRenderer underwaterBackground;
    public UnityEngine.UI.Text depthValue, distanceValue;
    public UnityEngine.UI.Image line;
    public EnergyBar tensionEnergyBar;

    [BitStrap.ReadOnly]
    public FishingPlayer fishingPlayer;
    [BitStrap.ReadOnly]
    public float distanceToPlayer;

    public float vrUnderwaterScaleFactor = 1.5f;

    HUDFishing hudFishing;

    void Start() {

    }

    public void Initialize() {
        //Allows iceLevel to turn off bait indicator for now
        if (GameController.Instance.iceLevel) {
            gameObject.SetActive(false);
            return;
        }

        if (VRManager.IsVROn()) {
            scaleFactor = scaleFactorVR;
        }

        hudFishing = HUDManager.Instance.hudFishing;

        if (GameController.Instance.fishingPlayer 
            && GameController.Instance.fishingPlayer.currentHands) {
            fishingPlayer = GameController.Instance.fishingPlayer;
            transform.parent = GameController.Instance.transform;
        }
    }

    void LateUpdate () {
        // Initialize sets fishingPlayer only once the player and its current hands exist, so it is
        // retried every frame until then.
        if (fishingPlayer == null) {
            Initialize();
            return;
        }

        if (fishingPlayer.currentHands.bait && fishingPlayer.currentHands.bait.isOnWater
            && !fishingPlayer.currentHands.fishingRod.isOnRodStand
            && fishingPlayer.currentState == FishingPlayer.PlayerState.FISHING) {

            

            if (fishingPlayer.HasFishOnCurrentRod()) {
                target = fishingPlayer.fish.transform;
            } else {
                target = fishingPlayer.currentHands.bait.transform;
            }

            pointerParent.gameObject.SetActive(true);
            hudFishing.ShowTensionSlider(true);

            //if underwater mode
            if (fishingPlayer.underwaterCamera.isTurnedOn) {
                // The marker sits above the target by 0.3 with a fish hooked, 0.1 with a float and
                // 0.15 with bare bait.
                transform.position = new Vector3(target.position.x, target.position.y + (fishingPlayer.HasFishOnCurrentRod() ? 0.3f : (fishingPlayer.currentHands.fishingFloat ? 0.1f : 0.15f)), target.position.z);
                distanceToPlayer = Vector3.Distance(transform.position, fishingPlayer.baitIndicatorCamera.transform.position);

                transform.localScale = Vector3.one * scaleFactor * distanceToPlayer;
                if (fishingPlayer.HasFishOnCurrentRod()) {
                    // The final underwater scale ignores distance: with a fish hooked it is the
                    // underwater camera's distance times 1.75, otherwise a fixed 0.6, both times
                    // scaleFactor.
                    transform.localScale = Vector3.one * scaleFactor * (fishingPlayer.underwaterCamera.currentDistanceAway * 1.75f);
                } else {
                    transform.localScale = Vector3.one * scaleFactor * .6f;
                }

                if (VRManager.IsVROn()) {
                    transform.localScale *= vrUnderwaterScaleFactor;
                }
            } else {

                // Float height applies while a float is rigged and either no fish is hooked or the
                // hooked fish is not jerked.
                bool useFloatHeight = fishingPlayer.currentHands.fishingFloat && (!fishingPlayer.HasFishOnCurrentRod() || (fishingPlayer.HasFishOnCurrentRod() && !fishingPlayer.fish.isJerked));
                // The height is clamped to at least float length / 20 + 0.2 (a length of 6 gives
                // 0.5), or to 0.5 without the float rule, and at most 666, so the marker is never
                // placed lower than that.
                transform.position = new Vector3(target.position.x, Mathf.Clamp(target.position.y, useFloatHeight ? fishingPlayer.currentHands.fishingFloat.length / 20f + .2f : .5f, 666), target.position.z);
                distanceToPlayer = Vector3.Distance(transform.position, fishingPlayer.baitIndicatorCamera.transform.position);

                // Scale grows linearly with distance, so the marker keeps a similar on-screen size
                // as the bait moves away.
                transform.localScale = Vector3.one * scaleFactor * distanceToPlayer;
            }
            
            if (VRManager.IsVROn()) {
                if (fishingPlayer.underwaterCamera.isTurnedOn) {
                    transform.LookAt(transform.position + (fishingPlayer.underwaterCamera.transform.rotation * Vector3.forward),
                        fishingPlayer.underwaterCamera.transform.rotation * Vector3.up);
                } else {
                    transform.LookAt(transform.position + (fishingPlayer.ufpsCamera.transform.rotation * Vector3.forward),
                        fishingPlayer.ufpsCamera.transform.rotation * Vector3.up);
                }

                // Roll is zeroed so the marker stays level when the VR camera tilts sideways.
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
            } else {
                transform.LookAt(transform.position + (fishingPlayer.baitIndicatorCamera.transform.rotation * Vector3.forward),
                    fishingPlayer.baitIndicatorCamera.transform.rotation * Vector3.up);

                if (VRManager.IsVROn()) {
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
                }
            }
            
        } else {
            // The marker is moved out of view instead of being disabled, so LateUpdate keeps
            // running and can show it again.
            transform.position = new Vector3(0, -9999, 0);
            hudFishing.ShowTensionSlider(false);
        }       
    }
}
