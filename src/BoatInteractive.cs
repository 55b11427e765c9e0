/*
 * Lets the player board a boat by looking at it and pressing the boat-enter button. UpdateSeeing
 * shows or hides the enter-boat cursor before handing over to the base class. TryInteract, which
 * Update calls with a null player when that button is pressed, checks the player's state, menus,
 * fades and the bug reporter before starting the player's boat-entering coroutine.
 */
using UnityEngine;

/*!
* 	@brief This component is used on boats the player can board by interacting with them
*/
public class BoatInteractive : vp_Interactable
{
	public bool driveBoat = false;

	public GameObject Target = null;
	public string TargetMessage = string.Empty;
	public bool enterBoat = true;

	[HideInInspector]
	public MeshRenderer meshRenderer;
	[BitStrap.ReadOnly]
	public bool canInteract = true;
	public BoatSimulator boatSimulator;

		
	protected override void Start()
	{
		if(boatSimulator == null) {
			boatSimulator = gameObject.GetComponent<BoatSimulator>();
		}

		m_InteractCrosshair = null;
		meshRenderer = GetComponent<MeshRenderer>();
		base.Start();
	}

	void Update() {
        if (FisheryEditor.Instance) {
            return;
        }

		if (UtilitiesInput.GetButtonDown("BOAT_ENTER")) {
			TryInteract(null);
		}
	}

	public override void UpdateSeeing(bool isSeeing)
	{
		// The cursor is not shown again if it is already visible or the player is already in a
		// boat.
		if (isSeeingMe == isSeeing)
			return;

		if (isSeeing && GameController.Instance.hudManager.cursorEnterBoat.gameObject.activeSelf == true) {
			return;
		}

		if (isSeeing && GameController.Instance.fishingPlayer.boatSimulator) {
			return;
		}

		GameController.Instance.hudManager.ShowEnterBoatCursor(isSeeing);

		base.UpdateSeeing(isSeeing);
	}

	/// <summary>
	/// Any non-null player returns false, so only the null call from Update gets through. A true
	/// result only means the button was pressed this frame, even when driveBoat is set or the skill
	/// check shows a message instead of boarding.
	/// </summary>
	public override bool TryInteract(vp_PlayerEventHandler player)
	{
        FishingPlayer fishingPlayer = GameController.Instance.fishingPlayer;
        if (fishingPlayer.currentHands.baitWasThrown) {
            return false;
        }

        if (fishingPlayer.boatSimulator) {
			return false;
		}

        if (player != null) {
            return false;
        }

        if (isSeeingMe == false) {
			return false;
		}

        if (canInteract == false) {
			return false;
		}

        if(BugReporter.Instance && BugReporter.Instance.isVisible) {
            return false;
        }

		if (GameController.Instance.IsQuickMenu()) {
			return false;
		}

		if (HUDManager.Instance.hudMultiplayer.isInInputMode || HUDManager.Instance.fadeDark.color.a > 0) {
			return false;
		}

		if (UtilitiesInput.GetButtonDown("BOAT_ENTER")) {

			if (m_Player == null && player != null) {
                m_Player = player;
            }

            if (driveBoat) {
			} else {
                // Boarding requires the USE_BOATS_1 skill unless GlobalSettings is absent, in
                // which case it is allowed.
                if (!GlobalSettings.Instance || GlobalSettings.Instance.skillsManager.GetSkill(SkillsManager.SkillType.USE_BOATS_1).isUnlocked)
                {
                    StartCoroutine(fishingPlayer.EnterBoat(enterBoat, boatSimulator));
                }
                else
                {
                    GameController.Instance.hudManager.ShowMessage(Utilities.GetTranslation("HUD_MESSAGE/NO_SKILL"), 3.5f);
                }
				Debug.Log("Enter boat ");
			}

			return true;
		}

		return false;
	}

	public void ShowVisual(bool show) {
		if (meshRenderer) {
			meshRenderer.enabled = show;
		}
	}

	protected override void OnTriggerEnter(Collider col)
	{
		//If trigger feature is on interact trigger mode
		if (InteractType != vp_Interactable.vp_InteractType.Trigger) return;

	
	}
}
