/*
 * Runs a paged help screen made of HelpWindow pages, showing one page at a time. OnEnable collects
 * the pages from children when the list is empty and opens the first. Show hides every page, shows
 * the chosen one and rewires the prev and next HelpButtons to that page's neighbours.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class HelpManager : MonoBehaviour
{
    public HelpButton prevButton;
    public HelpButton nextButton;
    [BitStrap.ReadOnly] public HelpWindow currentWindow;
    public GameObject hideIfNoDLC;

    public List<HelpWindow> helpWindows = new List<HelpWindow>();

    void OnEnable()
    {
        // Needs at least one page, since index 0 is shown right after.
        if (helpWindows.Count == 0)
        {
            helpWindows = GetComponentsInChildren<HelpWindow>().ToList();
        }

        Show(helpWindows[0]);

        // Hides the DLC-only help content when the GREENLAND DLC is not installed.
        if (hideIfNoDLC && DLCManager.Instance && !DLCManager.Instance.IsDLCInstalled(DLCManager.DLC_ID.GREENLAND))
        {
            hideIfNoDLC.SetActive(false);
        }
    }

    public void HideAll()
    {
        for (int i = 0; i < helpWindows.Count; i++)
        {
            helpWindows[i].Show(false);
        }
    }

    public void Show(HelpWindow window)
    {
        HideAll();
        window.Show(true);

        prevButton.helpWindow = window.prevWindow;
        nextButton.helpWindow = window.nextWindow;

        // The prev and next buttons are hidden on a page with no neighbour in that direction.
        prevButton.gameObject.SetActive(window.prevWindow);
        nextButton.gameObject.SetActive(window.nextWindow);
    }

    public void ShowScreen(int screenId)
    {
        // Opens a page by its position in helpWindows, which is child order when the list was
        // filled in OnEnable.
        Show(helpWindows[screenId]);
    }
}
