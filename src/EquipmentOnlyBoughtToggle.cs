/*
 * Links a UI toggle to the equipment screen's item filter. When the toggle turns on, it sends its
 * fixed onlyBought value to the EquipmentGUI found in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipmentOnlyBoughtToggle : MonoBehaviour
{
    [HideInInspector]
    public Toggle toggle;

    private EquipmentGUI equipmentGUI;

    public bool onlyBought = true;

    private void OnEnable()
    {
        if (toggle == null)
        {
            toggle = GetComponent<Toggle>();
        }

        if (!equipmentGUI)
        {
            equipmentGUI = FindObjectOfType<EquipmentGUI>();
        }
    }

    public void ValueChanged()
    {
        // Acts only when the toggle turns on and its value differs from the GUI's current filter,
        // so turning it off or choosing the active option again does nothing.
        if (equipmentGUI && equipmentGUI.equipmentManager && toggle.isOn && onlyBought != equipmentGUI.showOnlyBought)
        {
            equipmentGUI.ShowOnlyBought(onlyBought);
        }
    }
}
