/*
 * Dropdown that chooses the VR SDK: option 0 loads the Oculus device and option 1 loads OpenVR,
 * each through a VRManager coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.XR;

public class VRChangeSDKDropdown : MonoBehaviour
{

	Dropdown dropdown;

	// Use this for initialization
	void Start()
	{
		InitList();
	}

	void OnEnable()
	{
		InitList();
	}

	void InitList()
	{
		if (VRManager.Instance == null)
			return;

		dropdown = gameObject.GetComponent<Dropdown>();

		dropdown.options.Clear();
		dropdown.options.Capacity = 0;

		dropdown.options.Add(new Dropdown.OptionData("OculusSDK"));
		dropdown.options.Add(new Dropdown.OptionData("OpenVR"));
		
		// Any loaded device other than Oculus selects OpenVR.
		dropdown.value = XRSettings.loadedDeviceName == "Oculus" ? 0 : 1;
		dropdown.RefreshShownValue();
	}

	public void UpdateSetting()
	{
		if (dropdown.value == 0)
		{
			// The coroutine runs on this component, so the load stops if this object is disabled
			// or destroyed.
			StartCoroutine(VRManager.Instance.LoadDevice("Oculus"));
		}
		else if (dropdown.value == 1)
		{
			StartCoroutine(VRManager.Instance.LoadDevice("OpenVR"));
		}
	}

	public void LanguageChanged()
	{
		InitList();
	}
}
