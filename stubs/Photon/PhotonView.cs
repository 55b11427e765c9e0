// Stand-in for PUN classic's PhotonView component: RPCs reach no one (no other players), and the local player owns it.
using UnityEngine;

public class PhotonView : MonoBehaviour
{
    public PhotonPlayer owner { get { return PhotonNetwork.player; } }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
    }
}
