/*
 * Plays UI sounds by name through AudioController in response to Unity pointer, select and submit
 * events. A Selectable on the same object gates hover and click sounds on whether it is
 * interactable. isMouseOver links pointer hover and selection so the hover sound isn't played
 * twice when the pointer selects the object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GUIObjectSound : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, ISubmitHandler, ISelectHandler
{
    public string soundEnter = "btn_hover";
    public string soundClick = "btn_pressed";
    /// <summary>
    /// Picks whether the click sound plays on pointer up or on a full click, so exactly one of the
    /// two handlers plays it.
    /// </summary>
    public bool clickSoundOnPointerUp = false;

    private Selectable selectable;
    public bool isMouseOver = false;

	void Awake()
    {
        selectable = GetComponent<Selectable>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {        
        if (selectable.interactable)
        {
            AudioController.Play(soundEnter);
        }
        isMouseOver = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isMouseOver = false;
    }

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
    }

    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (clickSoundOnPointerUp)
        {
            if (selectable.interactable)
            {
                AudioController.Play(soundClick);
            }
        }
    }

    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!clickSoundOnPointerUp)
        {
            if (selectable.interactable)
            {
                AudioController.Play(soundClick);
            }
        }
    }

    public void OnSelect(UnityEngine.EventSystems.BaseEventData eventData)
    {
        // Selection without the pointer over the object, for example from keyboard or controller
        // navigation, gets the hover sound.
        if (!isMouseOver)
        {
            AudioController.Play(soundEnter);
        }
    }

    public void OnSubmit(UnityEngine.EventSystems.BaseEventData eventData)
    {
        // Submit plays the click sound even when the Selectable is not interactable.
        AudioController.Play(soundClick);
    }
}
