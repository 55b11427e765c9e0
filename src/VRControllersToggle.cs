/*
 * Toggle that mirrors and sets whether VR hand models are visible, syncing from
 * VRControllersManager each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class VRControllersToggle : MonoBehaviour
{
	[HideInInspector]
	public Toggle toggle;

	void OnEnable()
	{
		if (toggle == null)
			toggle = GetComponent<Toggle>();

		if (VRControllersManager.Instance)
			toggle.isOn = VRControllersManager.Instance.handsVisible;
	}

	public void ValueChanged()
	{
		if (VRControllersManager.Instance)
		{
			VRControllersManager.Instance.ShowHands(toggle.isOn);
		}
	}
}
