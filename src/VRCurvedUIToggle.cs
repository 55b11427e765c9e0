/*
 * Toggle that mirrors and sets VRManager's curved-UI option, syncing its state each time it is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class VRCurvedUIToggle : MonoBehaviour
{
	[HideInInspector]
	public Toggle toggle;

	void OnEnable()
	{
		if (toggle == null)
			toggle = GetComponent<Toggle>();

		if (VRManager.Instance)
			toggle.isOn = VRManager.Instance.useCurvedUI;
	}

	public void ValueChanged()
	{
		if (VRManager.Instance)
		{
			VRManager.Instance.SetCurvedUI(toggle.isOn);
		}
	}
}
