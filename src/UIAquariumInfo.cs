/*
 * Shows a short info panel for an aquarium with its name, fish count and input hints, then,
 * outside VR, waits and fades the panel out through a coroutine. Show stores the aquarium that
 * OnManageAquarium later hands control to, so Show must run before that button is used. Hide stops
 * any running fade and deactivates the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIAquariumInfo : MonoBehaviour
{
    [SerializeField]
    private GameObject _aquariumNamePanel;

    [SerializeField]
    private Text _aquariumName;

    [SerializeField]
    private Text _inputText;

    [SerializeField]
    private Text _inspectInputText;

    [SerializeField]
    private AspectRatioFitter _aspectRatioFitter;

    [SerializeField]
    private float _halfWindowAspectRatio;

    [SerializeField]
    private float _fullWindowAspectRatio;

    [SerializeField]
    private Text _fishCountText;

    [SerializeField]
    private CanvasGroup _canvasGroup;

    [SerializeField]
    private float _fadeOutDelay = 5;

	[SerializeField]
	private float _fadeOutDuration = 2;

	private AquariumController _aquarium;
	private Coroutine _fadingOutCoroutine;


	private void Start()
	{
        // The hint labels are built only once, on Start, as "key - translated text", so a key
        // rebound afterwards is not shown here.
        _inputText.text = string.Format("{0} - {1}", UtilitiesInput.GetActionKeyName("THROW_NEAR"), Utilities.GetTranslation("GUI/AQUARIUM/MANAGE_AQUARIUM"));
		_inspectInputText.text = string.Format("{0} - {1}", UtilitiesInput.GetActionKeyName("BOAT_ENTER"), Utilities.GetTranslation("GUI/AQUARIUM/INSPECT"));
	}

    public void Show(AquariumController aquarium)
	{
		_aquarium = aquarium;

		_aquariumName.text = string.IsNullOrEmpty(aquarium.Settings.name) ? aquarium.GetDefaultName() : aquarium.Settings.name;
		_fishCountText.text = string.Format("{0}/{1}", aquarium.Settings.currentFishCount, aquarium.Settings.fishLimitCount);
		// The name panel stays hidden until the aquarium has a water type other than Undefined.
		_aquariumNamePanel.gameObject.SetActive(aquarium.Settings.waterType != AquariumWaterType.Undefined);
		_inspectInputText.gameObject.SetActive(!VRManager.IsVROn() && _aquarium.Settings.HasAnyFish());

        // With any fish the full aspect ratio is used, otherwise the half one; the inspect hint
        // above is shown under the same condition, and only outside VR.
        if (_aspectRatioFitter)
		    _aspectRatioFitter.aspectRatio = _aquarium.Settings.HasAnyFish() ? _fullWindowAspectRatio : _halfWindowAspectRatio;

		gameObject.SetActive(true);
		// In VR the panel stays fully visible and no fade is started.
		if (VRManager.IsVROn())
			return;

		_canvasGroup.alpha = 1;
		_fadingOutCoroutine = StartCoroutine(FadingOutCorotuine());
	}

	public void Hide()
	{
		if (_fadingOutCoroutine != null)
            StopCoroutine(_fadingOutCoroutine);

		gameObject.SetActive(false);
	}

	public void OnManageAquarium()
	{
		Hide();
		_aquarium.ShowAquariumGUI();
	}

	public IEnumerator FadingOutCorotuine()
	{
		yield return new WaitForSeconds(_fadeOutDelay);

		float timer = 0;
		float normalizedTimer;
		// Example with _fadeOutDuration 2: after the delay, alpha falls linearly from 1 toward 0
		// over 2 s. The Min clamp makes timer land exactly on the duration, which ends the loop,
		// and alpha is then set to 0.
		while (timer < _fadeOutDuration)
		{
			normalizedTimer = timer / _fadeOutDuration;
			_canvasGroup.alpha = Mathf.Lerp(1, 0, normalizedTimer);

			timer += Mathf.Min(Time.deltaTime, _fadeOutDuration - timer);

			yield return null;
		}

		_canvasGroup.alpha = 0;
		_fadingOutCoroutine = null;
	}
}
