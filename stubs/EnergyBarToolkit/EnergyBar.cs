// Stand-in for Energy Bar Toolkit's EnergyBar and its uGUI filled renderer: bar values and renderer flags are held, nothing is drawn but the renderer's label, which shows the bar's value as "current/max".
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
    public int valueCurrent = 100;
    public int valueMin;
    public int valueMax = 100;

    public void SetValueCurrent(int value)
    {
        valueCurrent = value;
    }

    public void SetValueMin(int value)
    {
        valueMin = value;
    }

    public void SetValueMax(int value)
    {
        valueMax = value;
    }
}

namespace EnergyBarToolkit
{
    public class FilledRendererUGUI : MonoBehaviour
    {
        public bool forceBlinking;
        public bool effectSmoothChange;
        public UnityEngine.UI.Text label;

        void LateUpdate()
        {
            if (label)
            {
                EnergyBar bar = GetComponent<EnergyBar>();
                label.text = bar.valueCurrent + "/" + bar.valueMax;
            }
        }
    }
}
