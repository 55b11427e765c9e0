/*
 * After a left mouse click on the attached button, removes it from the event system's selection
 * while its navigation is temporarily set to none.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using BitStrap;

public class ButtonDeselectFix : MonoBehaviour
{
    Button button;
    UnityEngine.UI.Navigation navigationNone = new UnityEngine.UI.Navigation();
    UnityEngine.UI.Navigation navigationTemp = new UnityEngine.UI.Navigation();

    void Awake()
    {
        navigationNone.mode = UnityEngine.UI.Navigation.Mode.None;
        button              = GetComponent<Button>();

        if(button)
        {
            button.onClick.AddListener(DeselectFix);
        }
    }

    [Button]
	public void DeselectFix()
	{
		// Runs only on the frame the left mouse button is released, so keyboard or controller
		// presses keep their selection.
		if(!EventSystem.current || !button || !Input.GetMouseButtonUp(0))
		{
			return;
		}

        EventSystem.current.SetSelectedGameObject(button.gameObject);
        navigationTemp      = button.navigation;
        button.navigation   = navigationNone;

        EventSystem.current.SetSelectedGameObject(null);
        button.navigation   = navigationTemp;
	}
}
