/*
 * Shows a lowercase text label and a scaled line for one controller button. Start copies the text
 * size, outline toggle and line scale from the VRControllersManager singleton. LateUpdate can then
 * turn the text to match the main camera's rotation.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRControllerButton : MonoBehaviour
{

    public GameObject model;
    public GameObject infoParent;
    public Text infoText;
    public Transform lineModel;


    VRControllersManager vRControllersManager;

    // Start is called before the first frame update
    void Start()
    {
        vRControllersManager = VRControllersManager.Instance;

        if (infoParent == null)
        {
            infoParent = this.gameObject;
        }

        infoText.resizeTextMaxSize = vRControllersManager.textSize;
        infoText.GetComponent<Outline>().enabled = vRControllersManager.textOutline;

        // Only X and Z take the shared scale, so the line keeps its own length along Y.
        lineModel.localScale = new Vector3(vRControllersManager.lineScale, lineModel.localScale.y, vRControllersManager.lineScale);
    }

    private void LateUpdate()
    {
        if (vRControllersManager.textFacingCamera)
        {
            if (Camera.main)
            {
                // This aims along the camera's forward direction rather than at the camera, so
                // every label lies parallel to the view plane.
                infoText.transform.LookAt(infoText.transform.position + Camera.main.transform.rotation * Vector3.forward,
                Camera.main.transform.rotation * Vector3.up);
                // Zeroing the roll keeps the text upright.
                infoText.transform.eulerAngles = new Vector3(infoText.transform.eulerAngles.x, infoText.transform.eulerAngles.y, 0);
            }
        }
    }

    public void UpdateInfoText(string newInfoText)
    {
        // Activating here makes a hidden button reappear whenever it gets new text.
        gameObject.SetActive(true);
        infoText.text = newInfoText.ToLower();
    }
}
