using UnityEngine;

// One stand of the equipment preview scene. EquipmentPreviewManager shows one at a time and puts
// its camera where cameraPosition is; a stand without one keeps the previous camera pose.
public class EquipmentPreview : MonoBehaviour
{
    public Transform cameraPosition;
}
