/*
 * Runs the key-rebinding screen, where each child ControlsButton shows the current key for one
 * action. Clicking a button starts two Rewired InputMappers at once, one on the keyboard map and
 * one on the mouse map. Whichever one captures input maps the action, strips that action's button
 * maps from the other map, and refreshes the labels. When either mapper stops, it stops the other
 * and clears the current button. A countdown overlay shows during capture, and bindings are saved
 * to player prefs on disable.
 */
using Rewired;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ControlsManager : MonoBehaviour
{
	[BitStrap.ReadOnly]
	public ControlsButton currentControlsButton;
	public GameObject pressParent;
	public Text pressText;
	[BitStrap.ReadOnly]
	public float waitTimer;
	public List<ControlsButton> controlsButtons = new List<ControlsButton> ();
	
    public InputMapper inputMapper = new InputMapper();
    public InputMapper inputMapperMouse = new InputMapper();
	public float timeout = 5f;


	void Awake ()
	{
		// Each button gets this manager, its action found by name, and the id of its existing
		// element map for the chosen direction, which ButtonClicked later passes as the map to
		// replace.
		controlsButtons = KGFUtility.ToDynList( GetComponentsInChildren<ControlsButton> ());
		for (int i = 0; i < controlsButtons.Count; i++) {
			controlsButtons [i].controlsManager = this;
			controlsButtons [i].action = UtilitiesInput.FindInputAction(controlsButtons [i].actionName);
			controlsButtons [i].actionElementMapId = UtilitiesInput.GetActionElementMapId(controlsButtons [i].action.id, controlsButtons [i].positive);
		}

		RefreshAllButtons ();
	}

	void OnEnable()
	{
		// The overlay is hidden at once rather than after the half-second delay. If Rewired is not
		// ready yet, all the listener setup below is skipped.
		HidePressWindow(false);

        if (!Rewired.ReInput.isReady)
        {
            return;
        }

        // Mouse movement is ignored on both mappers, so moving the pointer is not captured as the
        // new binding.
        inputMapper.options.timeout = timeout;
        inputMapper.options.ignoreMouseXAxis = true;
        inputMapper.options.ignoreMouseYAxis = true;

        inputMapperMouse.options.ignoreMouseXAxis = true;
        inputMapperMouse.options.ignoreMouseYAxis = true;

        Rewired.ReInput.ControllerConnectedEvent += OnControllerChanged;
        Rewired.ReInput.ControllerDisconnectedEvent += OnControllerChanged;

        inputMapper.InputMappedEvent += OnInputMapped;
        inputMapper.StoppedEvent += OnStopped;

        inputMapperMouse.InputMappedEvent += OnInputMappedMouse;
        inputMapperMouse.StoppedEvent += OnStoppedMouse;

        RefreshAllButtons();
	}
   
	void OnDisable ()
	{
        inputMapper.Stop();
        inputMapperMouse.Stop();

        // Clearing listeners here pairs with the subscriptions in OnEnable, so each enable starts
        // with one handler per event.
        inputMapper.RemoveAllEventListeners();
        inputMapperMouse.RemoveAllEventListeners();

        Rewired.ReInput.ControllerConnectedEvent -= OnControllerChanged;
        Rewired.ReInput.ControllerDisconnectedEvent -= OnControllerChanged;


		Debug.Log ("userDataStore_PlayerPrefs Save");
		UtilitiesInput.userDataStore_PlayerPrefs.Save ();
    }

	void Update ()
	{
		if (waitTimer > 0) {
			// Unscaled time keeps the countdown running even when the time scale is zero.
			// CeilToInt shows 4.2 seconds left as 5.
			waitTimer -= Time.unscaledDeltaTime;
			pressText.text = Utilities.GetTranslation( "HUD_CONTROLS/CHANGING_KEY") + " " + Mathf.CeilToInt (waitTimer);
		}
	}
	
    public void ButtonClicked(ControlsButton controlsButton)
    {
        // Clears the UI selection so no button stays selected while the next press is captured.
        EventSystem.current.SetSelectedGameObject(null);
        currentControlsButton = controlsButton;

        Debug.Log("ButtonClicked: " + controlsButton.action.id + " " + controlsButton.actionElementMapId);

        // Naming the stored element map as the one to replace swaps the existing binding instead
        // of adding a second one.
        inputMapper.Start(
        new InputMapper.Context
        {
            actionId = controlsButton.action.id,
            controllerMap = UtilitiesInput.controllerMapKeyboard,
            actionRange = controlsButton.actionRange,
            actionElementMapToReplace = UtilitiesInput.controllerMapKeyboard.GetElementMap(controlsButton.actionElementMapId)
        });

        inputMapperMouse.Start(
      new InputMapper.Context
      {
          actionId = controlsButton.action.id,
          controllerMap = UtilitiesInput.controllerMapMouse,
          actionRange = controlsButton.actionRange,
          actionElementMapToReplace = UtilitiesInput.controllerMapMouse.GetElementMap(controlsButton.actionElementMapId)
      });

        // The countdown length comes from the keyboard mapper's timeout, which is set in OnEnable.
        waitTimer = inputMapper.options.timeout;
        pressParent.SetActive(true);
    }

	[BitStrap.Button]
	public void RefreshAllButtons()
	{
		for (int i = 0; i < controlsButtons.Count; i++)
		{
			ControlsButton b = controlsButtons[i];

			b.buttonText.text = string.Empty;
			b.buttonText.text = UtilitiesInput.GetActionKeyName(b.actionName, b.positive);
		}

		HidePressWindow(true);
	}

    public void ResetToDefault()
    {
        UtilitiesInput.ResetRewiredPrefs();

		RefreshAllButtons();
    }

    private void OnControllerChanged(ControllerStatusChangedEventArgs args)
    {
        Debug.Log("OnControllerChanged");
    }

	private void OnInputMapped(InputMapper.InputMappedEventData data)
	{
        // Storing the new map id lets this button's next rebind replace the binding just made.
        currentControlsButton.actionElementMapId = data.actionElementMap.id;
        Debug.Log("OnInputMapped: " + data.actionElementMap.actionId + " " + data.actionElementMap.id);

		// A keyboard binding removes the action's mouse button maps, so the action ends up on one
		// device.
		if (UtilitiesInput.controllerMapMouse.ContainsAction(data.actionElementMap.actionId)) {
			UtilitiesInput.controllerMapMouse.DeleteButtonMapsWithAction(data.actionElementMap.actionId);
		}
		
        RefreshAllButtons();
	}

	private void OnInputMappedMouse(InputMapper.InputMappedEventData data)
	{
        currentControlsButton.actionElementMapId = data.actionElementMap.id;
        Debug.Log("OnInputMappedMouse: " + data.actionElementMap.actionId + " " + data.actionElementMap.id);

        // This mirrors OnInputMapped: a mouse binding removes the action's keyboard button maps.
        if (UtilitiesInput.controllerMapKeyboard.ContainsAction(data.actionElementMap.actionId))
        {
            UtilitiesInput.controllerMapKeyboard.DeleteButtonMapsWithAction(data.actionElementMap.actionId);
        }

        RefreshAllButtons();
	}

	private void OnStopped(InputMapper.StoppedEventData data)
	{
		Debug.Log ("OnStopped");
		HidePressWindow(true);

		// Stopping the mouse mapper ends the paired capture, and currentControlsButton stays null
		// until the next click.
		inputMapperMouse.Stop ();
       
        currentControlsButton = null;
    }

	private void OnStoppedMouse(InputMapper.StoppedEventData data)
	{
		Debug.Log ("OnStoppedMouse");
		HidePressWindow(true);

		inputMapper.Stop ();
		currentControlsButton = null;
    }


	public void HidePressWindow (bool delay)
	{
		if (delay) {
			// The half-second wait ignores the time scale, so the hide still completes while the
			// game is paused at scale zero.
			LeanTween.delayedCall (0.5f, () => {
				pressParent.SetActive (false);
			}).setIgnoreTimeScale(true);
		} else {
			pressParent.SetActive (false);
		}
	}

    private void SetSelectedController(ControllerType controllerType)
    {
        Debug.Log("SetSelectedController");
    }
}
