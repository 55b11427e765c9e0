using UnityEngine;
using UnityEngine.UI;
using BitStrap;

/// <summary>
/// Class that works as the widget for the Players list.
/// </summary>
public class PlayerListWidget : MonoBehaviour
{
	/// <summary>
	/// The avatar image.
	/// </summary>
	public Image avatarImage;
	
	/// <summary>
	/// The state image.
	/// </summary>
	public Image stateImage;
	
	/// <summary>
	/// The name text.
	/// </summary>
	public Text nameText;
	
	/// <summary>
	/// The state text.
	/// </summary>
	public Text stateText;

    /// <summary>
    /// The level text.
    /// </summary>
    public Text levelText;

    /// <summary>
    /// The show stats button.
    /// </summary>
    public Button showStatsBtn;
	
	/// <summary>
	/// The add friend button.
	/// </summary>
	public Button addFriendBtn;

    /// <summary>
    /// The mute toggle.
    /// </summary>
    public Toggle muteToggle;

    /// <summary>
    /// The steam user.
    /// </summary>
    public SteamStatsManager.SteamUser steamUser;
	
	/// <summary>
	/// The photon player.
	/// </summary>
	[ReadOnly]
	public PhotonPlayer photonPlayer;
	
	/// <summary>
	/// Reference to the players GUI parent.
	/// </summary>
	[HideInInspector]
	public PlayersGUI playersGUI;
	
	/// <summary>
	/// Refreshs the widget.
	/// </summary>
	public void RefreshWidget()
	{
		// Nothing is drawn until a user is assigned; the photon player is also read below and must
		// be set alongside.
		if(steamUser == null)
			return;
		///Set the avatar image sprite
		if(steamUser.avatarMedium)
        {
            // A new sprite is created on each refresh, sized to the whole avatar texture with a
            // centred pivot.
            avatarImage.sprite = Sprite.Create(
                    steamUser.avatarMedium, 
                    new Rect(0f, 0f, steamUser.avatarMedium.width, steamUser.avatarMedium.height), 
                    new Vector2(0.5f, 0.5f));
        }
		else
        {
            avatarImage.sprite = null;
        }
        // Hides the avatar slot entirely when there is no texture instead of showing an empty
        // image.
        avatarImage.gameObject.SetActive(avatarImage.sprite != null);
		
		///Set the state image color
		stateImage.color = SteamStatsManager.Instance.GetUserStateColor(steamUser);
		
		///Set the name text
		nameText.text = photonPlayer.NickName;

        // Falls back to "-" when the player has not published a level; the stored value must be an
        // int or the cast throws.
        levelText.text = Utilities.GetTranslation("LEADERBOARDS/LEVEL", false) + " " + 
                        (photonPlayer.CustomProperties.ContainsKey("playersLevel") ? 
                        ((int)photonPlayer.CustomProperties["playersLevel"]).ToString() : "-");

		///Set the add friend button state
		addFriendBtn.interactable = !SteamStatsManager.Instance.IsUserAFriend(steamUser);

        ///We need to be sure that we do have MulpilayerManager
        if (MultiplayerManager.Instance)
        {
            ///Check if player is muted
            if (MultiplayerManager.Instance.IsPlayerMuted(photonPlayer.NickName))
                muteToggle.isOn = false;
        }

        ///Hide the mute and add friend controls for the local player
        if (steamUser.platformProfileID == GlobalSettings.Instance.GetPlatformProfileID())
        {
            // The local player gets no mute or add-friend controls; nothing re-shows them if the
            // widget is reused for another user.
            muteToggle.gameObject.SetActive(false);
            addFriendBtn.gameObject.SetActive(false);
        }
    }
	
	/// <summary>
	/// Show the player stats.
	/// </summary>
	public void ShowStats()
	{
		// Passes both identities so the stats view can show room data for this player.
		playersGUI.steamUserWidget.steamUser = steamUser;
		playersGUI.steamUserWidget.photonPlayer = photonPlayer;
		playersGUI.ChangeState(PlayersGUI.State.STATS);
	}
	
	/// <summary>
	/// Add the player as a friend.
	/// </summary>
	public void AddFriend()
	{
		SteamStatsManager.Instance.AddFriend(steamUser);
	}

    /// <summary>
    /// Mute/unmute the player.
    /// </summary>
    public void MutePlayer()
    {
        // Without a multiplayer manager there is nothing to mute through, so the toggle change is
        // ignored.
        if (!MultiplayerManager.Instance)
        {
            return;
        }

        // An off toggle means muted, so the toggle state is inverted before being passed.
        MultiplayerManager.Instance.MutePlayer(photonPlayer.NickName, !muteToggle.isOn);
    }
}
