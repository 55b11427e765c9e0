/*
 * Runs a world-space VR quick menu that attaches itself to the fishing player and shows only the
 * buttons whose actions fit the current game state. On enable it finds GameController and
 * FishingPlayer, parents itself to the player and turns to the camera's yaw. It gathers its child
 * buttons once and activates each one by IsActionAvailable. Buttons send clicks back through
 * ButtonClicked, which hands the action to the player, a manager or the game controller.
 * ShowAllButtons turns every gathered button back on whatever its availability.
 */
using UnityEngine;
using UnityEngine.UI;
using KGFUtils;
using System.Collections.Generic;

public class VRQuickMenu : MonoBehaviour {

	[HideInInspector]
	public FishingPlayer fishingPlayer;

	[HideInInspector]
	public GameController gameController;

	/// <summary>
	/// Filled from the children only when empty on enable, so a list set in the Inspector is kept
	/// as it is.
	/// </summary>
	public List<VRQuickMenuButton> vrQuickMenuButtons = new List<VRQuickMenuButton>();

	void Start () {
		
	}

	private void OnEnable(){
		if (gameController == null) {
			gameController = GameController.Instance;
		}
		if (fishingPlayer == null) {
			fishingPlayer = gameController.fishingPlayer;
		}

		if (fishingPlayer) {
			// A world-space canvas uses this camera for its UI event raycasts, so pointer input
			// hits the menu from the player's view.
			GetComponent<Canvas> ().worldCamera = fishingPlayer.ufpsCameraCamera;

			transform.parent = fishingPlayer.transform;

			transform.position = fishingPlayer.ufpsCamera.transform.position;
			// Only the yaw is copied from the camera, so the menu faces the player's heading while
			// its own pitch and roll stay as they were.
			transform.eulerAngles = new Vector3 (transform.eulerAngles.x, fishingPlayer.ufpsCamera.transform.eulerAngles.y, transform.eulerAngles.z);
				
			transform.localScale = new Vector3 (0.0016f, 0.0016f, 0.0015f);
		}

		if (vrQuickMenuButtons.Count == 0) {
			// Passing true includes inactive children, so buttons hidden by an earlier
			// availability pass are still collected.
			vrQuickMenuButtons = GetComponentsInChildren<VRQuickMenuButton> (true).ToDynList ();
		}

		for (int i = 0; i < vrQuickMenuButtons.Count; i++) {
			// This runs on every enable, so visibility reflects the game state at the moment the
			// menu opens, not when it is clicked.
			vrQuickMenuButtons[i].gameObject.SetActive (IsActionAvailable (vrQuickMenuButtons [i].quickMenuAction));
		}
	}

	public void ButtonClicked(VRQuickMenuButton.QuickMenuAction quickMenuAction){
		// Falls back to the game controller's player if none was found when the menu was enabled.
		if (fishingPlayer == null) {
			fishingPlayer = gameController.fishingPlayer;
		}

		if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.FLASHLIGHT) {
			fishingPlayer.ToggleFlashlight ();
		} else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.HUNTER_VISION) {
			fishingPlayer.TurnOnHunterVision ();
		} else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.RECENTER) {
			VRManager.Instance.Recenter ();
		} else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.RECENTER_HUD) {
			HUDManager.Instance.RecenterHUD ();
		} else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.TIME_INC) {
			gameController.ChangeHour (true);
        } else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.TIME_DEC) {
			gameController.ChangeHour (false);
        } else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.EXIT_BOAT) {
            // These are the same conditions as the EXIT_BOAT check in IsActionAvailable, repeated
            // here so that a click cannot leave the boat on the ocean level, while a bait is out,
            // or while something is on the bait.
            if(fishingPlayer.boatSimulator != null && !gameController.oceanLevel)
            {
                if(!fishingPlayer.currentHands.baitWasThrown && !fishingPlayer.IsSomethingOnBait())
                    fishingPlayer.ExitBoatCoroutine();
            }
		} else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.BUG_REPORT) {
			BugReporter.Instance.OnShowReportWidow (true);
			BugReporter.Instance.ReportBug ();
		} else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.CHAT) {
			fishingPlayer.EnterChat(true);
			HUDManager.Instance.hudMultiplayer.EnterInputMode(true);
			VRManager.Instance.ShowKeyboard(HUDManager.Instance.hudMultiplayer.chatInputField);
		} else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.START_TOURNAMENT) {
			MultiplayerManager.Instance.StartTournament ();
		} else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.ROD_STAND) {
			// The distance is measured before branching but is only used when a land stand is
			// already placed.
			float dist = Vector3.Distance (fishingPlayer.transform.position, FishingHands.rodStand.transform.position);
			// If the stand is not placed, it is put down. If a land stand is placed, it is taken
			// back only when the player is within 3 units and no rod sits in it; otherwise a
			// 3.5-second message explains why. A placed boat stand is left alone.
			if (!FishingHands.rodStand.gameObject.activeSelf) {
				FishingHands.rodStand.PutStand ();
				gameController.hudManager.UpdateControls ();
			} else if (FishingHands.rodStand.gameObject.activeSelf && !FishingHands.rodStand.isBoatStand) {
				if (dist > 3f) {
					gameController.hudManager.ShowMessage (Utilities.GetTranslation ("HUD_MESSAGE/ROD_POD_FAR"), 3.5f);
				} else if (FishingHands.rodStand.rodPlacesOccupied > 0) {
					gameController.hudManager.ShowMessage (Utilities.GetTranslation ("HUD_MESSAGE/ROD_POD_NOT_EMPTY"), 3.5f);
				} else {
					FishingHands.rodStand.TakeStand ();
					gameController.hudManager.UpdateControls ();
				}
			}
		} else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.MENU) {
			HUDManager.Instance.PauseGame ();
			
		} else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.STOP_ICE_FISHING) {
			fishingPlayer.fishingController.FinishIceFishing ();
			gameController.hudManager.ShowHudFishing (false);
		} else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.STOP_FISHING) {
		}
	}

	/// <summary>
	/// Decides whether an action's button is shown. Everything is false when the player or
	/// controller is missing. RECENTER, MENU and STOP_FISHING are always false, FLASHLIGHT and
	/// RECENTER_HUD always true, and any other action that no rejecting condition catches falls
	/// through to true.
	/// </summary>
	public bool IsActionAvailable(VRQuickMenuButton.QuickMenuAction quickMenuAction){
		if (fishingPlayer == null || gameController == null) 
			return false;

		if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.HUNTER_VISION) {
            if (fishingPlayer.isHunterVisionOn ||
			    fishingPlayer.currentState == FishingPlayer.PlayerState.WATCH_FISH ||
			    fishingPlayer.currentState == FishingPlayer.PlayerState.DEATH ||
			    fishingPlayer.underwaterCamera.isTurnedOn)
				return false;

			// Available when GlobalSettings is missing or any of the three hunter vision skills is
			// unlocked. The instance check comes first, so the skill lookups only run when an
			// instance exists.
			if (!GlobalSettings.Instance || GlobalSettings.Instance.skillsManager.GetSkill (SkillsManager.SkillType.HUNTER_VISION_1).isUnlocked ||
			    GlobalSettings.Instance.skillsManager.GetSkill (SkillsManager.SkillType.HUNTER_VISION_2).isUnlocked ||
			    GlobalSettings.Instance.skillsManager.GetSkill (SkillsManager.SkillType.HUNTER_VISION_3).isUnlocked) {
				return true;
			}
			else
				return false;
		} else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.FLASHLIGHT) {
			return true;
		} else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.RECENTER) {
			return false;
		} else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.RECENTER_HUD) {
			return true;
        } else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.TIME_INC) {
			// Changing the hour is hidden while the player has a fish.
			if (fishingPlayer.fish)
				return false;
        } else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.TIME_DEC) {
			if (fishingPlayer.fish)
				return false;
        } else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.EXIT_BOAT) {
            if (fishingPlayer.boatSimulator != null && !gameController.oceanLevel)
            {
                if (fishingPlayer.currentHands.baitWasThrown || fishingPlayer.IsSomethingOnBait())
                    return false;
            }
            else
                return false;
		} else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.BUG_REPORT) {
			// The bug report is hidden on the arcade platform and shown elsewhere, including when
			// GlobalSettings is missing.
			if (GlobalSettings.Instance && GlobalSettings.Instance.currentPlatform == GlobalSettings.Platform.ARCADE)
				return false;
		} else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.CHAT) {
			if (!gameController.isMultiplayer)
				return false;
		} else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.START_TOURNAMENT) {
			// Only the master client of a multiplayer tournament that has not started yet may
			// start it.
			if (!gameController.isMultiplayer || !gameController.isTournament || !PhotonNetwork.isMasterClient || gameController.tournamentManager.tournamentStarted)
				return false;
		} else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.ROD_STAND) {
			// Needs an existing land stand, the FISHING state and the underwater camera off.
			if (FishingHands.rodStand == null || FishingHands.rodStand.isBoatStand || fishingPlayer.currentState != FishingPlayer.PlayerState.FISHING || fishingPlayer.underwaterCamera.isTurnedOn) {
				return false;
			}
		} else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.MENU) {
			return false;
		}else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.STOP_ICE_FISHING) {
			// Also hidden while a fish is on, or while the bait object sits on the TransparentFX
			// layer.
			if (fishingPlayer.currentState != FishingPlayer.PlayerState.ICE_FISHING || fishingPlayer.fish || fishingPlayer.currentHands.bait.gameObject.layer == LayerMask.NameToLayer ("TransparentFX"))
				return false;
		} else if (quickMenuAction == VRQuickMenuButton.QuickMenuAction.STOP_FISHING) {
			return false;
		}

		return true;
	}

	public void ShowAllButtons(){
		for (int i = 0; i < vrQuickMenuButtons.Count; i++) {
			vrQuickMenuButtons [i].gameObject.SetActive (true);
		}
	}
}
