// Stand-in for Oculus' OVRPlayerController, OVRRaycaster and HandedInputSelector: components with no device behind them.
using UnityEngine;

public class OVRPlayerController : MonoBehaviour
{
}

public class OVRRaycaster : MonoBehaviour
{
}

public class HandedInputSelector : MonoBehaviour
{
    public OVRInput.Controller activeController = OVRInput.Controller.None;

    public void SetActiveController(OVRInput.Controller controller)
    {
        activeController = controller;
    }
}
