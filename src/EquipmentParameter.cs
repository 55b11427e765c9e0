/*
 * Shows one name and value pair of equipment data in two UI text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipmentParameter : MonoBehaviour
{
    public Text nameText;
    public Text valueText;

    public void SetParameter(string paramName, string paramValue)
    {
        nameText.text = paramName;
        valueText.text = paramValue;
    }
}
