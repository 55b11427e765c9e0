/*
 * Keeps keyboard and gamepad focus on a menu. On enable it clears the selection and picks the
 * first active entry of firstSelected, but only when a joystick is connected or a submit was
 * pressed before. Each frame it remembers the last valid selection and restores it, or the first
 * entry, once the player navigates with nothing selected. The static uiSubmitWasPressed is shared
 * by all menus: a UISubmit press in any LateUpdate sets it, and SelectFirstObject clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using BitStrap;

public class MenuState : MonoBehaviour
{
	public static bool uiSubmitWasPressed = false;
	[ReadOnly]
	public GameObject currentSelected;
	[ReadOnly]
	public GameObject prevSelected;
	public bool selectOnEnable = true;
	public List<GameObject> firstSelected = new List<GameObject>();

	void OnEnable()
	{
		if (gameObject.activeInHierarchy && EventSystem.current != null)
		{
			// Even with selectOnEnable off, a selection left on an inactive object is cleared and
			// replaced.
			if (selectOnEnable ||
			    (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.activeInHierarchy == false))
			{
				EventSystem.current.SetSelectedGameObject(null);
				prevSelected = currentSelected = null;

				// With no joystick and no earlier submit, nothing is selected, so no highlight
				// shows until a navigation key is pressed.
				if (UtilitiesInput.rewiredPlayer != null && UtilitiesInput.rewiredPlayer.controllers.joystickCount > 0)
				{
					SelectFirstObject();
				}
				else if (uiSubmitWasPressed == true)
				{
					SelectFirstObject();
				}
			}
		}
	}

	void OnDisable()
	{
		prevSelected = currentSelected = null;
	}

	void LateUpdate()
	{
		if (EventSystem.current != null)
		{
			currentSelected = EventSystem.current.currentSelectedGameObject;
		}
		else
		{
			currentSelected = null;
		}

		// A selection on an inactive object counts as none, so the next navigation input selects
		// again.
		if (currentSelected != null && !currentSelected.activeInHierarchy)
		{
			currentSelected = null;
		}

		if (currentSelected == null)
		{
			if (UtilitiesInput.GetAxis("UIHorizontal") != 0 ||
			    UtilitiesInput.GetAxis("UIVertical") != 0 ||
			    Input.GetKeyDown(KeyCode.UpArrow) ||
			    Input.GetKeyDown(KeyCode.DownArrow) ||
			    Input.GetKeyDown(KeyCode.LeftArrow) ||
			    Input.GetKeyDown(KeyCode.RightArrow) ||
			    Input.GetKeyDown(KeyCode.W) ||
			    Input.GetKeyDown(KeyCode.S) ||
			    Input.GetKeyDown(KeyCode.A) ||
			    Input.GetKeyDown(KeyCode.D))
			{
				// The last remembered selection is preferred while it is still active; otherwise
				// the first active entry is used.
				if (prevSelected != null && prevSelected.activeInHierarchy)
				{
					EventSystem.current.SetSelectedGameObject(prevSelected);
				}
				else
				{
					SelectFirstObject();
				}
			}
		}

		if (UtilitiesInput.GetButtonDown("UISubmit"))
		{
			uiSubmitWasPressed = true;
		}

		// Only non-null selections are stored, so prevSelected survives a click that deselects
		// everything.
		if (currentSelected != null)
		{
			prevSelected = currentSelected;
		}
	}

	/// <summary>
	/// Picks the first active object in list order. If none is active, nothing is selected and
	/// uiSubmitWasPressed stays set.
	/// </summary>
	public void SelectFirstObject()
	{
		for (int i = 0; i < firstSelected.Count; i++)
		{
			if (firstSelected[i].activeInHierarchy == true)
			{
				if (EventSystem.current != null)
				{
					EventSystem.current.SetSelectedGameObject(firstSelected[i]);
				}

				uiSubmitWasPressed = false;
				break;
			}
		}
	}
}
