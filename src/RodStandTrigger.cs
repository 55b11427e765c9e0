/*
 * An interaction trigger for one rod stand slot. While the player looks at it, it highlights the
 * parked rod and shows a take prompt. Every trigger polls the take button in Update and calls
 * TryInteract with a null player. Only the trigger whose isSeeingMe survived FixIsSeeing goes on
 * to call RodStand.TakeRod for its rodPlaceId.
 */
using BitStrap;
using UnityEngine;

public class RodStandTrigger : vp_Interactable
{
	public GameObject Target;
	public string TargetMessage = string.Empty;

	[HideInInspector] public MeshRenderer meshRenderer;
    public RodStand rodStand;
    public int rodPlaceId;
    [ReadOnly] public bool canInteract = true;

    protected override void Start()
	{
		// The base crosshair is cleared; the prompt is shown by ShowRodStandCursor or the VR
		// button info instead.
		m_InteractCrosshair = null;
        meshRenderer = GetComponent<MeshRenderer>();

        base.Start();
    }

    void OnDestroy()
    {
        // Drops focus so the highlight and the prompt are removed along with the object.
        UpdateSeeing(false);
    }

    void Update()
    {
        if (FisheryEditor.Instance)
            return;

        if (UtilitiesInput.GetButtonDown("ROD_STAND_TAKE_ROD"))
            TryInteract(null); //gets closer rod stand and use it
    }

    public override void UpdateSeeing(bool isSeeing)
    {
        if (isSeeingMe == isSeeing)
            return;

        // While the current rod's bait is out in hand and not on a stand, focus is forced off.
        if (GameController.Instance.fishingPlayer.currentHands.baitWasThrown && !GameController.Instance.fishingPlayer.currentHands.fishingRod.isOnRodStand)
            isSeeing = false;

        if (isSeeing)//fix others rodstands isseeing
            FishingHands.rodStand.FixIsSeeing(rodPlaceId);

        // Only a rod parented below this trigger is highlighted, through the emission colour of
        // its first bend object.
        FishingRod fishingRod = GetComponentInChildren<FishingRod>();
        if (fishingRod)
        {
            Material rodMaterial = fishingRod.bendObjects[0].GetComponent<Renderer>().material;
            if (rodMaterial.HasProperty("_EmissionColor"))
            {
                rodMaterial.EnableKeyword("_EMISSION");
                rodMaterial.SetColor("_EmissionColor", isSeeing ? new Color(0.3f, 0.26f, 0.13f) : Color.black);
            }
        }

        if (VRManager.IsVROn())
            VRControllersManager.Instance.UpdateButtonInfo(VRInputManager.Instance.FindAction("ROD_STAND_TAKE_ROD"), isSeeing ? Utilities.GetTranslation("HUD/TAKE") : string.Empty);
        else
            GameController.Instance.hudManager.ShowRodStandCursor(isSeeing);

        // The base call runs last, after the visuals are updated for the final isSeeing value.
        base.UpdateSeeing(isSeeing);
    }

    /// <summary>
    /// Succeeds only when the player is null, this slot is focused, no menu, bug report, chat input
    /// or pause is open, and the take button was pressed this frame. It then drops focus and hands
    /// the rod back.
    /// </summary>
    public override bool TryInteract(vp_PlayerEventHandler player)
    {
        FishingPlayer fishingPlayer = GameController.Instance.fishingPlayer;
        if (fishingPlayer.currentHands.baitWasThrown && !fishingPlayer.currentHands.fishingRod.isOnRodStand)
            return false;

        if (player != null)
            return false;

        if (!isSeeingMe)
            return false;

        if (!canInteract)
            return false;
        
        if (BugReporter.Instance && BugReporter.Instance.isVisible)
            return false;

        if (GameController.Instance.IsQuickMenu())
            return false;

        if (HUDManager.Instance.hudMultiplayer.isInInputMode)
            return false;

        if (HUDManager.Instance.currentHudState == HUDManager.HUDState.PAUSE)
            return false;

        if (!UtilitiesInput.GetButtonDown("ROD_STAND_TAKE_ROD"))
            return false;

        if (m_Player == null && player != null)
            m_Player = player;

        UpdateSeeing(false);
        rodStand.TakeRod(rodPlaceId);
        return true;

    }

	public void ShowVisual(bool show)
	{
		if (meshRenderer) meshRenderer.enabled = show;
    }

    /// <summary>
    /// Overrides the base trigger handling with one that does no work.
    /// </summary>
    protected override void OnTriggerEnter(Collider col)
    {
        if (InteractType != vp_Interactable.vp_InteractType.Trigger)
            return;
    }

}
