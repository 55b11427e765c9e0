/*
 * Resizes a vertical list and its scroll area to fit the list's active children, then nudges the
 * scrollbar so the scroll view updates. It runs on start, on enable and from an inspector button.
 */
using UnityEngine;
using UnityEngine.UI;

public class LayoutDynamicFix : MonoBehaviour
{
    public VerticalLayoutGroup layout;
    public RectTransform rectTransform;
    public RectTransform scrollRectTransform;
    public ScrollRect scrollRect;
    public Scrollbar scrollbar;
    public Vector2 bottomParameter = Vector2.zero;

    private void Start()
    {
        Refresh();
    }

    private void OnEnable()
    {
        Refresh();
    }

    [BitStrap.Button]
    public void Refresh()
    {
        Transform[] transforms = GetComponentsInChildren<Transform>(false);
        int n = 0;
        for (int i = 0; i < transforms.Length; i++)
        {
            // Counts only active direct children, each adding bottomParameter.x to the height. For
            // example, 4 children at 50 give 200.
            if (transforms[i].parent == transform)
            {
                n += 1;
            }
        }
        layout.spacing = 0;
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, n * bottomParameter.x);
        scrollRectTransform.sizeDelta = new Vector2(scrollRectTransform.sizeDelta.x, rectTransform.sizeDelta.y);
        float scrollbarPosition = scrollbar.value;

        // Moves the scrollbar 0.01 away from whichever end it is at and then back, which refreshes
        // the scroll view while keeping its position.
        if (scrollbarPosition < 1f)
        {
            scrollbar.value += 0.01f;
        }
        else
        {
            scrollbar.value -= 0.01f;
        }

        scrollbar.value = scrollbarPosition;
        scrollRect.CalculateLayoutInputVertical();
        scrollRect.StopMovement();
        Canvas.ForceUpdateCanvases();
    }
}
