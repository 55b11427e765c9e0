/*
 * OnClick opens a fixed external web page through Utilities.OpenURL.
 */
using UnityEngine;

public class BTN_OptionsBorderless : MonoBehaviour
{
    public void OnClick()
    {
        Utilities.OpenURL("http://steamcommunity.com/app/468920/discussions/0/1489992713699377478/");
    }
}
