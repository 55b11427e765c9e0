/*
 * Map travel point that hands its travelPosition to the MapController which filled in its
 * controller and button.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapButton : MonoBehaviour
{
    public Transform travelPosition;

    [HideInInspector]
    public MapController mapController;
    [HideInInspector]
    public Button button;

    // Use this for initialization
    void Start()
    {

    }

    public void Travel()
    {
        mapController.Travel(travelPosition);
    }
}
