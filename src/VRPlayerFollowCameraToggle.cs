/*
 * Mirrors VRManager's playerFollowCamera flag in a toggle. It is loaded on enable and written
 * through SetPlayerFollowCamera on change, and both steps are skipped without a manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRPlayerFollowCameraToggle : MonoBehaviour {

	[HideInInspector]
	public Toggle toggle;

	private void OnEnable(){
		if (toggle == null) {
			toggle = GetComponent<Toggle> ();
		}
		if (VRManager.Instance) {
			toggle.isOn = VRManager.Instance.playerFollowCamera;
		}
	}

	public void ValueChanged(){
		if (VRManager.Instance) {
			VRManager.Instance.SetPlayerFollowCamera(toggle.isOn);
		}
	}
}
