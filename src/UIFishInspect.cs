/*
 * Shows one fish in a full-screen inspection view. Show fills the texts, activates the view and
 * its camera, and starts or resumes an underwater ambient sound. In VR, Update watches the
 * configured exit action and LateUpdate copies the VR player's camera pose onto this view's
 * camera. Show sets enabled so those loops run, and OnClose clears it before telling the aquarium
 * to close the inspection. Hide only hides the view and pauses the sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIFishInspect : MonoBehaviour
{
    [SerializeField]
    private GameObject _parent;

    [SerializeField]
    private Transform _camera;

    [SerializeField]
    private Text _fishNameText;

    [SerializeField]
    private Text _fishWeightText;

    [SerializeField]
    private Text _fishLengthText;

    [SerializeField]
    private Text _fisheryText;

    [SerializeField]
    private Text _habitatText;

    [SerializeField]
    private Text _exitTextVR;

    /// <summary>
    /// Name of the VR input action that closes the inspection; Update polls it and Show lists its
    /// buttons in the exit hint.
    /// </summary>
    [SerializeField]
    private string _exitInputVR = "RESET_THROW";

    [SerializeField]
    private GameObject _inspectNavigationButtons;

    [SerializeField]
    private GameObject _informationParent;

    private AquariumController _aquarium;
    private bool _isInformationActive = true;
    private AudioObject _underwaterAudioObject;

    private void Update()
    {
        if (VRManager.IsVROn() && VRInputManager.GetButtonDown(_exitInputVR))
            OnClose();
    }

    /// <summary>
    /// Copying the local pose every frame makes this camera follow the trophy player's VR camera;
    /// outside VR the camera is left where it is.
    /// </summary>
    private void LateUpdate()
	{
        if (VRManager.IsVROn())
		{
            _camera.localPosition = TrophyRoomManager.Instance.trophyPlayerVR.ufpsCamera.transform.localPosition;
            _camera.localRotation = TrophyRoomManager.Instance.trophyPlayerVR.ufpsCamera.transform.localRotation;
        }
    }

    public void Show(UIFish fish, AquariumController aquarium)
    {
        enabled = true;
        _aquarium = aquarium;

        // The previous and next buttons appear only when the aquarium holds more than one fish.
        if (_inspectNavigationButtons)
            _inspectNavigationButtons.SetActive(_aquarium.GetFishNumber() > 1);

        FishManager.FishDefinition fishDefinition = fish.FishKept.GetFishDefinition();
        _fishNameText.text = Utilities.GetTranslation(fishDefinition.fishPrefab.fishName);
        _fishWeightText.text = UtilitiesUnits.GetWeightString(fish.FishKept.weight);
        _fishLengthText.text = UtilitiesUnits.GetLengthString(fish.FishKept.length);
        _fisheryText.text = Utilities.GetTranslation(fish.FishKept.fishery);
        _habitatText.text = Utilities.GetTranslation(fish.FishKept.isSaltwater ? "GUI/AQUARIUM/SALTWATER" : "GUI/AQUARIUM/FRESHWATER");

        if (VRManager.IsVROn())
		{
            // The exit hint lists every button bound to the exit action: two bindings give two
            // names separated by ", ", followed by the translated exit label.
            VRInputManager.ActionDefinition action = VRInputManager.Instance.FindAction(_exitInputVR);
            List<VRInputManager.ButtonDefinition> buttonDefinitions = VRInputManager.GetCurrentButtonDefinitions(action);
            string[] buttonStrings = new string[buttonDefinitions.Count];
            for (int i = 0; i < buttonDefinitions.Count; i++)
                buttonStrings[i] = GetButtonString(buttonDefinitions[i].button);

            _exitTextVR.text = string.Format("{0} - {1}", KGFUtility.JoinToString(buttonStrings, ", "), Utilities.GetTranslation("GUI/BTN_EXIT"));
		}

        _parent.SetActive(true);
        if (_camera)
            _camera.gameObject.SetActive(true);

        // The sound object is created on the first Show and reused afterwards, while Hide and
        // OnClose only pause it.
        if (!_underwaterAudioObject)
            _underwaterAudioObject = AudioController.Play("Ambient_Underwater_01");
        else
            _underwaterAudioObject.Play(0.3f);
    }

	string GetButtonString(OVRInput.Button button)
	{
        return OVRInput.ResolveToRawMask(button).ToString();
    }

    public void Hide()
    {
        _parent.SetActive(false);

        if (_camera)
            _camera.gameObject.SetActive(false);

        if (_underwaterAudioObject)
            _underwaterAudioObject.Pause();
    }

    public void OnClose()
    {
        enabled = false;
        _aquarium.OnCloseInspectFish();

        if (_underwaterAudioObject)
            _underwaterAudioObject.Pause();
    }

    public void ToggleInformation()
	{
        // The flag flips only when an information parent is assigned, which keeps it in step with
        // that object's active state.
        if (_informationParent)
		{
            _informationParent.SetActive(!_isInformationActive);
            _isInformationActive = !_isInformationActive;
        }
    }
}
