// Stand-in for PUN classic's Photon.MonoBehaviour / Photon.PunBehaviour base classes: a MonoBehaviour with its PhotonView.
namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }

    // The callbacks (OnJoinedRoom, ...) are declared by the game itself and are never sent:
    // nothing ever connects.
    public class PunBehaviour : MonoBehaviour
    {
    }
}
