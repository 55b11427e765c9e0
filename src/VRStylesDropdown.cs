/*
 * Lets one dropdown component serve five VR style settings, chosen by styleType. InitList fills
 * the translated options for that setting and selects the manager's current value. UpdateSetting
 * casts the chosen index to the matching VRManager enum and calls its setter. The list is rebuilt
 * on Start, on each enable and on language change.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRStylesDropdown : MonoBehaviour {
	Dropdown dropdown;

	/// <summary>
	/// Each value needs a branch in both InitList and UpdateSetting. Without one, the dropdown
	/// stays empty and its changes are ignored.
	/// </summary>
	public enum StyleType { UI_INPUT, WALK, ROTATE, TELEPORT, HUD_ROTATE }

	public StyleType styleType;

	// Use this for initialization
	void Start () {
		InitList ();
	}

	private void OnEnable(){
		InitList ();
	}

	private void InitList(){
		if (VRManager.Instance == null)
			return;

		dropdown = gameObject.GetComponent<Dropdown>();

		dropdown.options.Clear();
		// Resetting the capacity after Clear drops the old backing storage before the new options
		// are added.
		dropdown.options.Capacity = 0;

		if (styleType == StyleType.UI_INPUT) {
			dropdown.options.Add (new Dropdown.OptionData (Utilities.GetTranslation ("VR_OPTIONS/GAZE")));
			dropdown.options.Add (new Dropdown.OptionData (Utilities.GetTranslation ("VR_OPTIONS/POINTER")));
			// The option order must follow the numeric order of the UIInputStyle enum, because the
			// index is set from it and cast back to it. The same holds for each branch below with
			// its own enum.
			dropdown.value = (int)VRManager.Instance.uIInputStyle;
		} else if (styleType == StyleType.WALK) {
			dropdown.options.Add (new Dropdown.OptionData (Utilities.GetTranslation ("VR_OPTIONS/FREE")));
			dropdown.options.Add (new Dropdown.OptionData (Utilities.GetTranslation ("VR_OPTIONS/GAZE_TELEPORT")));
			dropdown.options.Add (new Dropdown.OptionData (Utilities.GetTranslation ("VR_OPTIONS/POINTER_TELEPORT")));
			dropdown.value = (int)VRManager.Instance.playerWalkStyle;
		} else if (styleType == StyleType.ROTATE) {
			dropdown.options.Add (new Dropdown.OptionData (Utilities.GetTranslation ("VR_OPTIONS/FREE")));
			dropdown.options.Add (new Dropdown.OptionData (Utilities.GetTranslation ("VR_OPTIONS/STEP")));
			dropdown.options.Add (new Dropdown.OptionData (Utilities.GetTranslation ("VR_OPTIONS/FADE_STEP")));
			dropdown.value = (int)VRManager.Instance.playerRotateStyle;
		} else if (styleType == StyleType.TELEPORT) {
			dropdown.options.Add (new Dropdown.OptionData (Utilities.GetTranslation ("VR_OPTIONS/INSTANT")));
			dropdown.options.Add (new Dropdown.OptionData (Utilities.GetTranslation ("VR_OPTIONS/FADE")));
			dropdown.value = (int)VRManager.Instance.teleportStyle;
		} else if (styleType == StyleType.HUD_ROTATE) {
			// Here the first option is a None entry at index 0, so it maps to whatever
			// HUDRotateStyle value is 0.
			dropdown.options.Add (new Dropdown.OptionData (Utilities.GetTranslation ("GUI/NONE")));
			dropdown.options.Add (new Dropdown.OptionData (Utilities.GetTranslation ("VR_OPTIONS/FREE")));
			dropdown.options.Add (new Dropdown.OptionData (Utilities.GetTranslation ("VR_OPTIONS/STEP")));
			dropdown.value = (int)VRManager.Instance.hudRotateStyle;
		}

		// Setting value does not redraw the caption when the index is unchanged, so after a
		// language change the caption is refreshed here explicitly.
		dropdown.RefreshShownValue ();
	}

	/// <summary>
	/// Works only with a dropdown fetched by InitList, which needs a VRManager to be present.
	/// </summary>
	public void UpdateSetting(){
		if (styleType == StyleType.UI_INPUT) {
			VRManager.Instance.ChangeUIInputStyle ((VRManager.UIInputStyle)dropdown.value);
		} else if (styleType == StyleType.WALK) {
			VRManager.Instance.ChangeWalkStyle ((VRManager.PlayerWalkStyle)dropdown.value);
		} else if (styleType == StyleType.ROTATE) {
			VRManager.Instance.ChangeRotateStyle ((VRManager.PlayerRotateStyle)dropdown.value);
		} else if (styleType == StyleType.TELEPORT) {
			VRManager.Instance.ChangeTeleportStyle ((VRManager.TeleportStyle)dropdown.value);
		} else if (styleType == StyleType.HUD_ROTATE) {
			VRManager.Instance.SetHUDRotateStyle ((VRManager.HUDRotateStyle)dropdown.value);
		} 
	}

	public void LanguageChanged(){
		InitList ();
	}
}
