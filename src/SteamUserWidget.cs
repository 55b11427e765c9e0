/*
 * Shows one player's profile card: avatar, online-state colour, name and fishing stats, plus
 * invite, add-friend and Steam overlay buttons. Callers set steamUser, and optionally photonPlayer
 * or fishingPlayerRemote, then call Refresh. Refresh first copies values from the Photon player's
 * custom properties into steamUser, then writes the texts. Update runs every frame to keep the
 * buttons' interactivity in step with the room and friend state. The button handlers pass
 * steamUser to the SteamStatsManager singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class SteamUserWidget: MonoBehaviour {

	public bool isForFishingPlayerRemote = false;
	public Image mediumAvatar;
	public Image stateImage;
	public Text nameText;
	public Text scoreText;
	public Text levelText;
	public Text experienceText;
	public Text totalFishCountText;
	public Text totalFishWeightText;
	public Text biggestFishSpeciesText;
	public Text biggestFishWeightText;
	public Button inviteBtn;
	public Button addFriendBtn;
	public Text showSteamBtnText;

	[HideInInspector]
	public bool showInviteBtn = true;
	public SteamStatsManager.SteamUser steamUser;
	public PhotonPlayer photonPlayer;
	public FishingPlayerRemote fishingPlayerRemote;

	void Start () {
	}

	void Update () {
		if (!GlobalSettings.Instance) {
			return;
		}

		// Inviting needs a game and a Photon room, because the invite message carries the current
		// room name.
		inviteBtn.interactable = GameController.Instance && PhotonNetwork.room != null;
		// Your own card never offers add-friend; other cards offer it only while in a room and not
		// already a Steam friend.
		if (steamUser.platformProfileID == GlobalSettings.Instance.GetPlatformProfileID ()) {
			addFriendBtn.interactable = false;
		} else {
			addFriendBtn.interactable = GameController.Instance && PhotonNetwork.room != null && !SteamStatsManager.Instance.IsUserAFriend (steamUser);
		}

		// A card tied to a remote fishing player hides itself once that player reference is gone.
		if(isForFishingPlayerRemote && gameObject.activeSelf && fishingPlayerRemote == null) {
			gameObject.SetActive (false);
		}
	}

	public void Refresh () {
		if (steamUser == null) {
			return;
		}

		//refresh if photonPlayer != null
		if (photonPlayer != null) {
			// A missing level property becomes 0, which the level check below shows as dashes.
			SteamStatsManager.Instance.PhotonPlayerToSteamUser (steamUser, photonPlayer);
		}

		// showInviteBtn picks exactly one of invite or add-friend; remote-player cards show
		// neither.
		inviteBtn.gameObject.SetActive (showInviteBtn && !isForFishingPlayerRemote);
		addFriendBtn.gameObject.SetActive (!showInviteBtn && !isForFishingPlayerRemote);

		if (showSteamBtnText) {
			showSteamBtnText.text = "Steam";
		}

		if (steamUser.avatarMedium) {
			// A new sprite covering the whole texture, with a centred pivot, is built on every
			// Refresh.
			mediumAvatar.sprite = Sprite.Create (steamUser.avatarMedium, new Rect (0f, 0f, steamUser.avatarMedium.width, steamUser.avatarMedium.height), new Vector2 (0.5f, 0.5f));
		} else {
			mediumAvatar.sprite = null;
		}
		mediumAvatar.gameObject.SetActive (mediumAvatar.sprite != null);

		if (SteamStatsManager.Instance) {
			stateImage.color = SteamStatsManager.Instance.GetUserStateColor (steamUser);
		}

		nameText.text = steamUser.friendName;

		// Level 0 is treated as no stats known, so every stat shows a dash.
		if(steamUser.level == 0){
			scoreText.text = Utilities.GetTranslation("LEADERBOARDS/SCORE") +": -";
			levelText.text = Utilities.GetTranslation("LEADERBOARDS/LEVEL") +": -";
			experienceText.text = Utilities.GetTranslation("LEADERBOARDS/EXP") +": -";
			totalFishCountText.text = Utilities.GetTranslation("LEADERBOARDS/FISH_COUNT") +": -";
			totalFishWeightText.text = Utilities.GetTranslation("LEADERBOARDS/TOTAL_WEIGHT") +": -";

			biggestFishSpeciesText.text = Utilities.GetTranslation("LEADERBOARDS/BIGGEST_FISH") +": -";
			biggestFishWeightText.text =  Utilities.GetTranslation("LEADERBOARDS/BIGGEST_WEIGHT") +": -";
		}else{
			scoreText.text = Utilities.GetTranslation("LEADERBOARDS/SCORE") +": "+steamUser.score;
			levelText.text = Utilities.GetTranslation("LEADERBOARDS/LEVEL") +": "+steamUser.level;
			experienceText.text = Utilities.GetTranslation("LEADERBOARDS/EXP") +": "+steamUser.experience;
			totalFishCountText.text = Utilities.GetTranslation("LEADERBOARDS/FISH_COUNT") +": "+steamUser.totalFishCount;
			// Weights are stored as integer thousandths, so 2500 becomes 2.5 before formatting
			// with two decimals.
			totalFishWeightText.text = Utilities.GetTranslation("LEADERBOARDS/TOTAL_WEIGHT") +": "+ UtilitiesUnits.GetWeightString( steamUser.totalFishWeight*.001f, "F2");

			biggestFishWeightText.text = Utilities.GetTranslation("LEADERBOARDS/BIGGEST_WEIGHT")+": ";
			// -1 means no biggest fish is recorded; a zero fish count also hides any leftover
			// value.
			if(steamUser.biggestFishWeight == -1 || steamUser.totalFishCount == 0){
				biggestFishWeightText.text+= "-";
			}else{
				biggestFishWeightText.text += UtilitiesUnits.GetWeightString( steamUser.biggestFishWeight*.001f, "F2");
			}
				
			biggestFishSpeciesText.text = Utilities.GetTranslation("LEADERBOARDS/BIGGEST_FISH")+":\n";
			if(steamUser.biggestFishSpecies == -1 || steamUser.totalFishCount == 0){
				biggestFishSpeciesText.text+= "-";
			}else{
				if (GlobalSettings.Instance) {
					// The stored int is cast back to a species to find its definition and
					// translate the prefab's fish name; without GlobalSettings only the label is
					// shown.
					biggestFishSpeciesText.text += Utilities.GetTranslation (GlobalSettings.Instance.fishManager.GetFishDefinition ((Fish.Species)steamUser.biggestFishSpecies).fishPrefab.fishName);
				}
			}
		}
	}
	
	public void InviteFriend () {
		SteamStatsManager.Instance.InviteFriend (steamUser);
	}
	
	public void AddFriend () {

		SteamStatsManager.Instance.AddFriend (steamUser);
	}
	
	public void ShowSteamUser () {
		
		SteamStatsManager.Instance.ShowSteamUser (steamUser);
	}
}
