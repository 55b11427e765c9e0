/*
 * Trophy room overlay that shows a cursor, an info panel for the fish being looked at, and an
 * aquarium UI. The aquarium UI is disabled in VR, where the canvas is attached to the VR player's
 * camera instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrophyRoomGUI : MonoBehaviour{
	public GameObject cursorParent, infoFishParent;
	public Text infoFishName, infoFishWeight, infoFishLength, infoFishFishery;
	public UIAquarium uiAquarium;

    private void Start()
    {
		ShowCursor(false);
        ShowFishInfo(null);

        if (VRManager.IsVROn())
        {
            transform.parent = TrophyRoomManager.Instance.trophyPlayerVR.GetComponentInChildren<vp_FPCamera>(true).transform;
            Canvas canvas = GetComponent<Canvas>();
            canvas.renderMode = RenderMode.WorldSpace;
            canvas.worldCamera = VRManager.Instance.eyeCenterTransform.GetComponent<Camera>();
            GetComponent<CanvasScaler>().dynamicPixelsPerUnit = 10f;
            RectTransform canvasTransform = canvas.GetComponent<RectTransform>();
            // In VR the canvas becomes world space at 0.0015 scale, 0.2 up and 0.6 ahead of the
            // camera.
            canvasTransform.localScale = Vector3.one * 0.0015f;
            canvasTransform.anchoredPosition3D = new Vector3(0f, 0.2f, 0.6f);
            canvasTransform.localRotation = Quaternion.identity;
        }

		uiAquarium.gameObject.SetActive(!VRManager.IsVROn());
	}

	public void ShowCursor(bool show){
		cursorParent.SetActive(show);
	}
	
	public void ShowFishInfo(FishManager.FishDefinition fishDefinition){
		// null hides the panel and leaves the previous texts in place.
		infoFishParent.SetActive(fishDefinition != null);
		if(fishDefinition != null){
			infoFishName.text = Utilities.GetTranslation(fishDefinition.fishPrefab.fishName);
			// A length of 0 shows " -" for weight, length and fishery alike.
			infoFishWeight.text = Utilities.GetTranslation("ENCYCLOPEDIA/WEIGHT") + ": " + ((fishDefinition.length == 0) ? " -" : UtilitiesUnits.GetWeightString(fishDefinition.weight));
			infoFishLength.text = Utilities.GetTranslation("ENCYCLOPEDIA/LENGTH") + ": " + ((fishDefinition.length == 0) ? " -" : UtilitiesUnits.GetLengthString(fishDefinition.length));
			infoFishFishery.text = Utilities.GetTranslation("ENCYCLOPEDIA/FISHERY") + ": " + ((fishDefinition.length == 0) ? " -" : Utilities.GetTranslation(fishDefinition.fishery));
		}
	}

    public bool TryClose()
    {
        // Returns whatever the aquarium UI reports when asked to close.
        return uiAquarium.TryClose();
    }
}
