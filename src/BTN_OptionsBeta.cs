/*
 * Calls GlobalSettings.LanguageChanged on each enable and whenever ValueChanged fires; the
 * toggle's state is not read.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTN_OptionsBeta : MonoBehaviour
{
    [HideInInspector]
    public Toggle toggle;

    void OnEnable()
    {
        if (toggle == null)
        {
            toggle = GetComponent<Toggle>();
        }

        ValueChanged();
    }

    public void ValueChanged()
    {
        if (GlobalSettings.Instance)
        {
            GlobalSettings.Instance.LanguageChanged();
        }
    }
}
