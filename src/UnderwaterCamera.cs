using System.Collections;
using BitStrap;
using UnityEngine;

// The underwater "fish cam" of the player: while on, it follows the hooked fish (or the bait) under
// the surface at a distance, shows the underwater line pieces the feeder and float weights hang on,
// and the fish AI and LOD distances are measured from it.
public class UnderwaterCamera : MonoBehaviour
{
    // Line drawn from the bait upward while the view is on; the feeder hangs on its parent.
    public MeshRenderer lineUnderwater;
    // The same for float rigs; the float weights hang on its parent.
    public MeshRenderer lineUnderwaterFloat;

    [ReadOnly]
    public bool isTurnedOn;
    [ReadOnly]
    public float currentDistanceAway = 1.5f;

    [SerializeField]
    private float fadeTime = 0.2f;
    // The camera never rises above this height, so it stays under the water plane (y = 0).
    [SerializeField]
    private float maxHeight = -0.15f;

    private Camera cam;
    private bool targetOn;
    private float targetDistanceAway = 1.5f;
    private float distanceSpeed;

    //-----------------------------------------------------------------------------
    // Awake
    //-----------------------------------------------------------------------------
    private void Awake()
    {
        cam = GetComponent<Camera>();
        if (cam)
        {
            cam.enabled = false;
        }
        targetDistanceAway = currentDistanceAway;
        ShowLines(null);
    }

    //-----------------------------------------------------------------------------
    // TurnOn
    //-----------------------------------------------------------------------------
    // Switches the view on or off, behind a short fade unless immediately is set. A request for
    // the state already on or being switched to does nothing, so callers may ask every frame.
    public IEnumerator TurnOn(bool turnOn, bool immediately)
    {
        if (turnOn == targetOn)
        {
            yield break;
        }
        targetOn = turnOn;

        HUDManager hud = HUDManager.Instance;
        bool fade = !immediately && hud != null;
        if (fade)
        {
            hud.FadeDark(1f, fadeTime, false);
            yield return new WaitForSeconds(fadeTime);
        }

        // Another request may have reversed the switch during the fade.
        if (targetOn != turnOn)
        {
            yield break;
        }

        isTurnedOn = turnOn;
        if (cam)
        {
            cam.enabled = turnOn;
        }

        FishingPlayer player = GetPlayer();
        ShowLines(turnOn ? player : null);

        if (player && player.currentHands)
        {
            // Float weights and the feeder move onto the underwater line while the view is on.
            player.currentHands.UpdateFloatWeightPosition(turnOn);
            if (player.currentHands.feeder)
            {
                player.currentHands.feeder.UpdateFeederPosition(turnOn);
            }
        }

        GameController gameController = GameController.Instance;
        if (gameController)
        {
            gameController.UpdateTransparentFishMaterials(turnOn);
            gameController.UpdateTerrainTile();
        }

        if (fade)
        {
            hud.FadeDark(0f, fadeTime, false);
        }
    }

    //-----------------------------------------------------------------------------
    // SetDistanceAway
    //-----------------------------------------------------------------------------
    // Moves the camera to the given distance from its target over time seconds.
    public void SetDistanceAway(float distance, float time)
    {
        targetDistanceAway = distance;
        if (time <= 0f)
        {
            currentDistanceAway = distance;
            distanceSpeed = 0f;
            return;
        }
        distanceSpeed = Mathf.Abs(distance - currentDistanceAway) / time;
    }

    //-----------------------------------------------------------------------------
    // LateUpdate
    //-----------------------------------------------------------------------------
    private void LateUpdate()
    {
        if (distanceSpeed > 0f)
        {
            currentDistanceAway = Mathf.MoveTowards(currentDistanceAway, targetDistanceAway, distanceSpeed * Time.deltaTime);
        }

        if (!isTurnedOn)
        {
            return;
        }

        FishingPlayer player = GetPlayer();
        if (player == null || player.currentHands == null || player.currentHands.bait == null)
        {
            return;
        }

        Transform target = player.HasFishOnCurrentRod() ? player.fish.transform : player.currentHands.bait.transform;

        // The camera sits on the far side of the target as seen from the player, so the line runs
        // toward the viewer.
        Vector3 away = target.position - player.transform.position;
        away.y = 0f;
        if (away.sqrMagnitude < 0.0001f)
        {
            away = player.transform.forward;
        }
        away.Normalize();

        Vector3 position = target.position + away * currentDistanceAway;
        position.y = Mathf.Min(position.y, maxHeight);
        transform.position = position;
        transform.LookAt(target.position);

        UpdateLines(player);
    }

    //-----------------------------------------------------------------------------
    // Lines
    //-----------------------------------------------------------------------------
    private void ShowLines(FishingPlayer player)
    {
        bool isFloat = player && player.currentHands && player.currentHands.fishingFloat;
        if (lineUnderwater)
        {
            lineUnderwater.enabled = player != null && !isFloat;
        }
        if (lineUnderwaterFloat)
        {
            lineUnderwaterFloat.enabled = player != null && isFloat;
        }
    }

    // Each line starts at the bait and points up the real line: toward the float on float rigs,
    // otherwise toward the rod tip.
    private void UpdateLines(FishingPlayer player)
    {
        FishingHands hands = player.currentHands;
        Vector3 start = hands.bait.transform.position;
        Vector3 end = hands.fishingFloat ? hands.fishingFloat.transform.position : hands.fishingRod.rodEndPosition.position;
        MeshRenderer line = hands.fishingFloat ? lineUnderwaterFloat : lineUnderwater;
        if (line && line.transform.parent)
        {
            line.transform.parent.position = start;
            line.transform.parent.LookAt(end);
        }
    }

    private FishingPlayer GetPlayer()
    {
        if (GameController.Instance && GameController.Instance.fishingPlayer)
        {
            return GameController.Instance.fishingPlayer;
        }
        return GetComponentInParent<FishingPlayer>();
    }
}
