/*
 * Renders a close-up of the cast float into a render texture that is shown by a HUD widget.
 * Initialize must run first and forces the off state. TurnOn switches tracking, reparenting and
 * the widget according to ice level and player settings. LateUpdate then places and aims the
 * camera each frame while tracking is on.
 */
using BitStrap;
using UnityEngine;


public class FloatCamera : MonoBehaviour
{
    public RenderTexture renderTexture;

    [HideInInspector]
    public FishingPlayer fishingPlayer;

    [HideInInspector]
    public Camera camera;

    [ReadOnly] 
    public FishingFloat fishingFloat = null;

    [ReadOnly] 
    public bool isTurnedOn = false;

    public Vector3 positionOffset = Vector3.zero;
    public Vector3 lookAtOffset = Vector3.zero;
    

    /// <summary>
    /// fishingPlayer must already be assigned, since the off path reparents to it.
    /// </summary>
    public void Initialize()
    {
        camera = GetComponent<Camera>();

        camera.targetTexture = renderTexture;

        // Set true first so the equality guard in TurnOn does not skip the off path.
        isTurnedOn = true;
        TurnOn(false);
    }

    public void TurnOn(bool turnOn)
    {
        //turnOff if on ice level
        if (GameController.Instance.iceLevel)
        {
            // Ice levels always force the camera off, whatever the caller asked.
            turnOn = false;
        }
        
        
        if (turnOn == isTurnedOn) return;

        if (turnOn)
        {
            fishingFloat = fishingPlayer.currentHands.fishingFloat;
        }

        // While on, the camera is parented to the game controller, so it does not move with the
        // player.
        transform.parent = turnOn ? GameController.Instance.transform : fishingPlayer.transform;

        camera.enabled = turnOn;

        HUDManager.Instance.hudFishing.floatCameraWidget.gameObject.SetActive(turnOn);

        isTurnedOn = turnOn;

        // The widget stays visible only when the float window setting is on and the player
        // settings are casual.
        if(GlobalSettings.Instance)
        {
            if (!GlobalSettings.Instance.playerSettings.showFloatWindow
                || !GlobalSettings.Instance.playerSettings.IsCasual())
            {
                HUDManager.Instance.hudFishing.floatCameraWidget.gameObject.SetActive(false);
            }
        }

        if (GlobalSettings.Instance && !GlobalSettings.Instance.playerSettings.IsCasual())
        {
            // In non-casual mode tracking is cleared, so LateUpdate stops placing the camera and a
            // later TurnOn(true) passes the guard again.
            isTurnedOn = false;
        }

    }

    void LateUpdate()
    {
        if (Time.timeScale == 0f) return;

        if (!isTurnedOn) return;

        if (!fishingFloat) return;

        // Flattened direction from the float to the player. For example, with the player at x=10
        // and the float at x=0, and positionOffset.x at 2, the camera goes to x=2 at height
        // positionOffset.y.
        Vector3 floatDir = (fishingPlayer.transform.position - fishingFloat.transform.position);
        floatDir.y = 0;

        Vector3 pos = fishingFloat.transform.position + floatDir.normalized * positionOffset.x;
        pos.y = positionOffset.y;

        transform.position = pos;

        Vector3 lookAtPos = fishingFloat.transform.position;
        // Aims at the float projected to y=0 plus lookAtOffset, not at its actual height.
        lookAtPos.y = 0;
        lookAtPos +=  lookAtOffset;

        transform.LookAt(lookAtPos);
    }
}
