using UnityEngine;
using UnityEngine.UI;
using BitStrap;

/// <summary>
/// Class that works as the widget for the Friends list.
/// </summary>
public class FriendListWidget : MonoBehaviour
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
	/// The invite button.
	/// </summary>
	public Button inviteBtn;
	
	/// <summary>
	/// The steam user.
	/// </summary>
	[ReadOnly]
	public SteamStatsManager.SteamUser steamUser;
	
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
		// Nothing is drawn until a user is assigned; earlier contents stay as they were.
		if(steamUser == null)
			return;
		///Set the avatar image sprite
		if(steamUser.avatarMedium)
			avatarImage.sprite = Sprite.Create(
					steamUser.avatarMedium, 
					new Rect(0f, 0f, steamUser.avatarMedium.width, steamUser.avatarMedium.height), 
					new Vector2(0.5f, 0.5f));
		else
			avatarImage.sprite = null;
		
		///Set the state image color
		stateImage.color = SteamStatsManager.Instance.GetUserStateColor(steamUser);
		
		///Set the name text
		nameText.text = steamUser.friendName;

        // Level comes from the user data here, unlike the player list, which reads the room's
        // custom properties.
        levelText.text = Utilities.GetTranslation("LEADERBOARDS/LEVEL", false) + " " + steamUser.level;
        
		///Set the invite button state
		inviteBtn.interactable = GameController.Instance && PhotonNetwork.room != null;
	}
	
	/// <summary>
	/// Show the friend stats.
	/// </summary>
	public void ShowStats()
	{
		// Clearing the photon player tells the stats view this entry comes from the friends list,
		// not from the current room.
		playersGUI.steamUserWidget.steamUser = steamUser;
		playersGUI.steamUserWidget.photonPlayer = null;
		playersGUI.ChangeState(PlayersGUI.State.STATS);
	}
	
	/// <summary>
	/// Invite the friend.
	/// </summary>
	public void InviteFriend()
	{
		SteamStatsManager.Instance.InviteFriend(steamUser);
	}
}
