/*
 * Ties one UI toggle to one VR gameplay-style flag on VRManager, and the gameplayStyles field
 * picks which flag. On enable, the toggle is loaded from that flag. ValueChanged writes the toggle
 * state back through the matching setter. Both directions do nothing when VRManager.Instance is
 * absent, so the toggle then keeps whatever state it had.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRGameplayStylesToggle : MonoBehaviour {

	/// <summary>
	/// Hidden from the Inspector and, if left empty, fetched from the same GameObject on enable.
	/// </summary>
	[HideInInspector]
	public Toggle toggle;

	public GameplayStyles gameplayStyles;

	/// <summary>
	/// Each value selects one flag in OnEnable and one setter in ValueChanged. A new value needs a
	/// case in both switches, because with no default branch an unmatched value is silently
	/// ignored.
	/// </summary>
	public enum GameplayStyles{ REELING, GROUNDBAIT, HOLD_ROD, DRILLING, FISHING_NET, DRIVE_BOAT, COMFORTABLE_DRIVE_BOAT, REELING_GRIP }

	private void OnEnable(){
		if (toggle == null) {
			toggle = GetComponent<Toggle> ();
		}

		if (VRManager.Instance) {
			switch (gameplayStyles) {
			case GameplayStyles.REELING:
				// Setting isOn fires the toggle's onValueChanged when the state actually changes.
				// If that event is wired to ValueChanged, the loaded value is written straight
				// back to the manager.
				toggle.isOn = VRManager.Instance.vrReeling;
				break;
            case GameplayStyles.GROUNDBAIT:
				toggle.isOn = VRManager.Instance.vrGroundbait;
				break;
            case GameplayStyles.HOLD_ROD:
				toggle.isOn = VRManager.Instance.vrHoldRod;
				break;
            case GameplayStyles.DRILLING:
				toggle.isOn = VRManager.Instance.vrDrilling;
                break;
            case GameplayStyles.FISHING_NET:
                toggle.isOn = VRManager.Instance.vrFishingNet;
                break;
            case GameplayStyles.DRIVE_BOAT:
                toggle.isOn = VRManager.Instance.vrDriveBoat;
                break;
            case GameplayStyles.COMFORTABLE_DRIVE_BOAT:
                toggle.isOn = VRManager.Instance.vrComfortableDriveBoat;
                break;
            case GameplayStyles.REELING_GRIP:
                toggle.isOn = VRManager.Instance.vrAutoReelgGrip;
                break;
            }
		}
	}

	/// <summary>
	/// Reads isOn after the change and passes it to the setter that matches gameplayStyles.
	/// </summary>
	public void ValueChanged(){
		if (VRManager.Instance)
		{
			switch (gameplayStyles) {
			case GameplayStyles.REELING:
				VRManager.Instance.SetVRReeling(toggle.isOn);
				break;
			case GameplayStyles.GROUNDBAIT:
				VRManager.Instance.SetVRGroundBait(toggle.isOn);
				break;
			case GameplayStyles.HOLD_ROD:
				VRManager.Instance.SetVRHoldRod(toggle.isOn);
				break;
			case GameplayStyles.DRILLING:
				VRManager.Instance.SetVRDrilling(toggle.isOn);
				break;
            case GameplayStyles.FISHING_NET:
                VRManager.Instance.SetVRFishingNet(toggle.isOn);
                break;
            case GameplayStyles.DRIVE_BOAT:
                VRManager.Instance.SetVRDriveBoat(toggle.isOn);
                break;
            case GameplayStyles.COMFORTABLE_DRIVE_BOAT:
                VRManager.Instance.SetComfortableDriveBoat(toggle.isOn);
                break;
            case GameplayStyles.REELING_GRIP:
                VRManager.Instance.SetVRReelingGrip(toggle.isOn);
                break;
            }
		}
	}
}
