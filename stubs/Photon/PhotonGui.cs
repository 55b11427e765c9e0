// Stand-in for PUN classic's debug overlays PhotonStatsGui and PhotonLagSimulationGui: value holders that draw nothing.
using UnityEngine;

public class PhotonStatsGui : MonoBehaviour
{
    public bool statsWindowOn = true;
    public bool statsOn = true;
}

public class PhotonLagSimulationGui : MonoBehaviour
{
    public bool Visible = true;
}
