using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class that works as the name for a player profile.
/// </summary>
public class ProfileName : MonoBehaviour
{
	/// <summary>
	/// Set on enable only, so a rename while shown appears after the next enable.
	/// </summary>
	void OnEnable ()
	{
		if(GlobalSettings.Instance)
			GetComponent<Text>().text = GlobalSettings.Instance.playerSettings.playersName;
	}
}
