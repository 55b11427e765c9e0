/*
 * Runs a dialog for editing an aquarium's name, water type and environment preset. Show must run
 * first: it builds a settings object from the aquarium's settings, fills defaults for unset
 * fields, fills the controls and sends each value to the aquarium. Control callbacks then edit
 * that object and forward each change, and OnCreate hands the object over.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICreateAquarium : MonoBehaviour
{
	[SerializeField] private InputField _nameInputField;
	[SerializeField] private Dropdown _waterTypeDropdown;
	[SerializeField] private Text _waterTypeHeader;
	[SerializeField] private Dropdown _enviroPresetDropdown;
	[SerializeField] private Text _enviroPresetHeader;
	[SerializeField] private GameObject _emptyWarning;

	private AquariumController _aquarium;
	private AquariumSettings _creatorSettings;

	public void Show(AquariumController aquarium)
	{
		_aquarium = aquarium;
		_creatorSettings = new AquariumSettings(aquarium.Settings);
		if (string.IsNullOrEmpty(_creatorSettings.name))
		{
			_creatorSettings.name = aquarium.GetDefaultName();
		}
		if (_creatorSettings.waterType == AquariumWaterType.Undefined)
		{
			_creatorSettings.waterType = AquariumWaterType.Freshwater;
		}
		// -1 marks an unset preset, which falls back to the first option, index 0.
		if (_creatorSettings.enviroPreset == -1)
		{
			_creatorSettings.enviroPreset = 0;
		}
		_nameInputField.text = _creatorSettings.name;
		_waterTypeDropdown.ClearOptions();
		_waterTypeDropdown.AddOptions(AquariumController.GetWaterOptions());
		// The dropdown index is the enum's integer value, so the option list must follow the
		// enum's order.
		_waterTypeDropdown.value = (int)_creatorSettings.waterType;

		InitEnviroDropdown();

		_aquarium.OnNameChanged(_creatorSettings.name);
		_aquarium.OnWaterChanged(_creatorSettings.waterType);
		_aquarium.OnEnviroChanged(_creatorSettings.enviroPreset, _creatorSettings.waterType);

		// Lock water & environment types when the aquarium's not empty.
		bool isEmpty = aquarium.Settings.currentFishCount == 0;
		// With any fish present, both selectors are locked and their headers are dimmed to 5%
		// opacity.
		_waterTypeDropdown.interactable = isEmpty;
		_enviroPresetDropdown.interactable = isEmpty;
		_emptyWarning.SetActive(!isEmpty);
		Color dim = new Color(1f, 1f, 1f, 0.05f);
		_waterTypeHeader.color = (isEmpty ? Color.white : dim);
		_enviroPresetHeader.color = (isEmpty ? Color.white : dim);

		// Activate the UI.
		gameObject.SetActive(true);
	}

	private void InitEnviroDropdown()
	{
		_enviroPresetDropdown.ClearOptions();
		_enviroPresetDropdown.AddOptions(_aquarium.GetEnviroOptions(_creatorSettings.waterType));
		_enviroPresetDropdown.value = _creatorSettings.enviroPreset;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnCreate()
	{
		// An emptied name is replaced by the default through OnNameChanged, so the aquarium is
		// notified too.
		if (string.IsNullOrEmpty(_creatorSettings.name))
		{
			OnNameChanged(_aquarium.GetDefaultName());
		}
		_aquarium.OnCreateAquarium(_creatorSettings);
	}

	public void OnCancel()
	{
		_aquarium.OnCancelCreateAquarium();
	}

	public void OnNameChanged(string value)
	{
		_creatorSettings.name = value;
		_aquarium.OnNameChanged(_creatorSettings.name);
	}

	public void OnWaterChanged(int value)
	{
		_creatorSettings.waterType = (AquariumWaterType)value;
		_aquarium.OnWaterChanged(_creatorSettings.waterType);

		// Preset options depend on water type, so the list is rebuilt and the kept preset index is
		// re-sent with the new type.
		InitEnviroDropdown();
		OnEnviroChanged(_creatorSettings.enviroPreset);
	}

	public void OnEnviroChanged(int value)
	{
		_creatorSettings.enviroPreset = value;
		_aquarium.OnEnviroChanged(_creatorSettings.enviroPreset, _creatorSettings.waterType);
	}
}
