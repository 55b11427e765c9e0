/*
 * Records whether the pointer is over this button, and TutorialManager reads isMouseOver so that a
 * click on the button does not also close the tutorial through the global input check.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using BitStrap;

public class BTN_TutorialSkip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	[ReadOnly]
	public bool isMouseOver;
	void OnMouseOver()
	{
		
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		isMouseOver = true;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		isMouseOver = false;
	}
}
