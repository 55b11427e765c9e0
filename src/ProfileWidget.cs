using UnityEngine;
using UnityEngine.UI;
using UIWidgets;

/// <summary>
/// Class that works as the widget for a player's profile.
/// </summary>
public class ProfileWidget : MonoBehaviour
{
    /// <summary>
    /// Reference to the profile name text.
    /// </summary>
    public Text lblProfileName;
	/// <summary>
	/// Difficulty label of the profile.
	/// </summary>
	public Text lblDifficulty;
	/// <summary>
	/// Level value and its caption.
	/// </summary>
	public Text lblLevel;
    public Text lblLevelLabel;
	
	/// <summary>
	/// Reference to the delete profile button.
	/// </summary>
	public Button btnDelete;

    /// <summary>
    /// The colors for the difficulties.
    /// </summary>
    public Color[] difficultyColors = new Color[3];

	void Start ()
	{
	
	}
}
