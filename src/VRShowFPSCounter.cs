using UnityEngine;
using UnityEngine.UI;

public class VRShowFPSCounter : MonoBehaviour {

	[HideInInspector]
	public Toggle toggle;

	/// <summary>
	/// OnEnable reads the current setting into the toggle, and ValueChanged writes it back.
	/// </summary>
	private void OnEnable(){
		if (toggle == null) {
			toggle = GetComponent<Toggle> ();
		}

		if (VRManager.Instance) {
			toggle.isOn = VRManager.Instance.showAfpsCounter;
		}
	}

	public void ValueChanged(){
		if (VRManager.Instance) {
			VRManager.Instance.ShowPlayerFPSCounter (toggle.isOn);
		}
	}
}
