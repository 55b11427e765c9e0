/*
 * Button handler that asks its HelpManager to show the assigned window; HelpManager rewrites that
 * window on its prev and next buttons.
 */
using UnityEngine;

public class HelpButton : MonoBehaviour
{
    public HelpManager helpManager;
    public HelpWindow helpWindow;

    public void Click()
    {
        helpManager.Show(helpWindow);
    }
}
