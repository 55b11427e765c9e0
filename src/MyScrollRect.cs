/*
 * A ScrollRect that ignores pointer dragging and moves only on scroll events, which still go to
 * the base handler.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MyScrollRect : ScrollRect
{
    public override void OnBeginDrag(PointerEventData eventData)
    {
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
    }

    public override void OnDrag(PointerEventData eventData)
    {
    }

    public override void OnScroll(PointerEventData eventData)
    {
        base.OnScroll(eventData);
    }
}
