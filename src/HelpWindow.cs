using UnityEngine;

// One page of the help screen. HelpManager shows one page at a time and points its prev/next
// buttons at the pages linked here; a missing link hides that button.
public class HelpWindow : MonoBehaviour
{
    public HelpWindow prevWindow;
    public HelpWindow nextWindow;

    //-------------------------------------------------------
    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }
}
