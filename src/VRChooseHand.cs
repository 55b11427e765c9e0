/*
 * A toggle for one VR hand. When enabled, it switches on if its leftHand matches the current
 * handedness; when switched on, it updates the handedness and the active pointer controller.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class VRChooseHand : MonoBehaviour
{
	public bool leftHand;
	public Toggle toggle;

	void OnEnable()
	{
		if (toggle == null)
			toggle = GetComponent<Toggle>();

		if (GlobalSettings.Instance &&
			leftHand == VRControllersManager.Instance.IsLeftHanded())
			toggle.isOn = true;
	}

	public void ValueChanged()
	{
		if (toggle.isOn)
		{
			if (leftHand != VRControllersManager.Instance.IsLeftHanded())
				VRControllersManager.Instance.SetLeftHanded(leftHand);

			VRManager.Instance.pointerInputParent.GetComponent<HandedInputSelector>().SetActiveController(leftHand ? OVRInput.Controller.LTouch : OVRInput.Controller.RTouch);
		}
	}
}
