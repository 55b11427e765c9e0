/*
 * Demo input loop for a DrillingController that runs every frame and writes status into a UI Text.
 * While idle, G starts drilling, U deletes every hole overlapping the drill point within the auger
 * radius, and the text says whether the spot is free, holds a hole or lies too near terrain. While
 * drilling, the text shows the ice thickness under the drill point and the auger's current depth
 * instead.
 */
using System.Collections.Generic;
using Sellaro.IceFishing;
using Sellaro.Utils;
using UnityEngine;
using UnityEngine.UI;

public class DrillingExample : MonoBehaviour
{
    [SerializeField]
    private DrillingController _DrillingController;

    [SerializeField]
    private Text _DrillTestText;

    private void Update()
    {
        if (!_DrillingController.Drilling)
        {
            if (Input.GetKey(KeyCode.G))
            {
                _DrillingController.StartDrilling();
            }

            if (Input.GetKey(KeyCode.U))
            {
                // Only an Occupied result deletes anything; a Terrain or Unoccupied result does
                // nothing here.
                var hitInfo = HolesController.Instance.HitCheck(_DrillingController.DrillPoint.position, _DrillingController.Auger.Radius);
                if (hitInfo.Result == HolesController.HitResult.Occupied)
                {
                    foreach (var hole in hitInfo.FoundHoles)
                    {
                        HolesController.Instance.Remove(hole);
                    }
                }
            }

            UpdateHitCheckText();
        }
        else
        {
            // The "0.0" format rounds to one decimal, so a thickness of 1.26 shows as 1.3.
            _DrillTestText.text = "Ice thickness: " + HolesController.Instance.GetIceThickness(_DrillingController.DrillPoint.position).ToString("0.0")
                + " Auger Depth: " + _DrillingController.Auger.Depth.ToString("0.0");
        }
    }

    private void UpdateHitCheckText()
    {
        // Without an auger there is no radius to test, so the prompt is shown and the hit check is
        // skipped.
        if (_DrillingController.Auger == null)
        {
            _DrillTestText.text = "Press T to drill";
            return;
        }

        var hitInfo = HolesController.Instance.HitCheck(_DrillingController.DrillPoint.position, _DrillingController.Auger.Radius);

        // Any result other than the two cases below leaves the previous text unchanged.
        if (hitInfo.Result != HolesController.HitResult.Unoccupied)
        {
            switch (hitInfo.Result)
            {
                case HolesController.HitResult.Occupied:
                    _DrillTestText.text = "Space already occupied by hole (U to delete)";
                    break;
                case HolesController.HitResult.Terrain:
                    _DrillTestText.text = "You're to close to the shore";
                    break;
            }
        }
        else
        {
            _DrillTestText.text = "Press T to drill";
        }
    }
}
