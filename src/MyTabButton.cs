/*
 * Holds a reference to a tab's icon image for other code to set; it has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyTabButton : MonoBehaviour
{
    public Image iconImage;
}
