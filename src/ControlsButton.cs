/*
 * Holds one rebindable control's label and binding data. ControlsManager fills in the action, map
 * id and manager reference, and a click hands this button to it.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class ControlsButton : MonoBehaviour
{
	public Text header;
	public Button button;
	public Text buttonText;
	public string actionName = string.Empty;
	public bool positive = true;
	public int actionElementMapId = -1;
	public InputAction action;
	[HideInInspector]
	public ControlsManager controlsManager;
	public AxisRange actionRange;

	public void ButtonClicked ()
	{
		controlsManager.ButtonClicked (this);
	}
}
