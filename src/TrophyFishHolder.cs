/*
 * Mounts one species in the trophy room. Refresh scales the mount to the recorded catch length
 * from the profile's FishDefinition; without one, it lets the room's showAll flag decide
 * visibility. Resize instead uses the species' minimum or maximum length. Both then size the plate
 * and its BoxCollider, and looking at the holder shows the species info panel.
 */
using UnityEngine;
using BitStrap;

public class TrophyFishHolder : vp_Interactable{
	
	[HideInInspector]
	public TrophyRoomManager trophyRoomManager;
	[HideInInspector]
	public FishManager.FishDefinition fishDefinition;
    [HideInInspector]
    public Fish fishPrefab;
	
	public Fish.Species spieces = Fish.Species.LAKE_TROUT;

	[Header("Fish Holder")]	
	public GameObject plate;
    public Transform fishMountPosition;
    public Transform fishModel;
    public float plateScaleMultiplier = 1;
    public float plateColliderDepth;

    void Start(){
        Utilities.DisableAllScripts(fishModel.gameObject);
    }

	public override void UpdateSeeing(bool isSeeing)
	{
		// Only a change of state reaches the GUI. The panel is shown while the holder is seen and
		// cleared with null otherwise.
		if (isSeeingMe == isSeeing)
			return;

		trophyRoomManager.trophyRoomGUI.ShowFishInfo(isSeeing ? fishDefinition : null);
		
		base.UpdateSeeing(isSeeing);
	}

	public void Refresh(){
		trophyRoomManager = TrophyRoomManager.Instance;
		fishDefinition = trophyRoomManager.globalSettings.fishManager.GetFishDefinition(spieces);
		if(fishDefinition == null){
			Debug.Log("TrophyFishHolder fishDefinition == null: " + spieces);
		}
		// Scales the mount uniformly by the stored length. With no definition or a zero length,
		// the holder stays active only when showAll is set.
		if(fishDefinition != null && fishDefinition.length > 0){
            fishMountPosition.localScale = new Vector3(fishDefinition.length, fishDefinition.length, fishDefinition.length);
        }else{
			gameObject.SetActive(trophyRoomManager.showAll);
		}
		RefreshPlateSize(fishDefinition);
	}

	public void Resize(bool maxLength)
	{
		trophyRoomManager = TrophyRoomManager.Instance;
		fishDefinition = trophyRoomManager.globalSettings.fishManager.GetFishDefinition(spieces);
		// Nothing changes if the definition or its prefab is missing; otherwise the holder is
		// forced active.
		if (fishDefinition != null && fishDefinition.fishPrefab != null)
		{
			float targetValue;
			if (maxLength)
				targetValue = fishDefinition.fishPrefab.LengthMinMax.y;
			else
				targetValue = fishDefinition.fishPrefab.LengthMinMax.x;

            fishMountPosition.localScale = Vector3.one * targetValue;
			RefreshPlateSize(fishDefinition);
			gameObject.SetActive(true);
		}
	}

	public void RefreshPlateSize(FishManager.FishDefinition fishDefinition){
		Vector3 newPlateSize = plate.transform.localScale;
		float fishScale = fishMountPosition.localScale.x;
		if (fishDefinition != null)
		{
            // The plate never sizes below 20% of the way from minimum to maximum length. With a
            // range of 0.3 to 0.8, a mount of 0.35 gets a plate based on 0.4.
            float lengthFromPercent = Mathf.Lerp(fishDefinition.fishPrefab.LengthMinMax.x, fishDefinition.fishPrefab.LengthMinMax.y, 0.2f);
            if (fishScale < lengthFromPercent)
                fishScale = lengthFromPercent;
        }

        fishScale *= plateScaleMultiplier;
        
        newPlateSize.x = newPlateSize.y = fishScale;
		plate.transform.localScale = newPlateSize;
		// The collider is 0.7 and 0.4 times the plate width. Its depth falls back to 0.3 when
		// plateColliderDepth is not positive.
		GetComponent<BoxCollider>().size = new Vector3(plate.transform.localScale.x * 0.7f,plate.transform.localScale.x * 0.4f, plateColliderDepth > 0 ? plateColliderDepth : 0.3f);
	}

    [Button]
    public void ChangeScale(){
        fishMountPosition.localScale = fishModel.localScale;
        fishModel.localScale = Vector3.one;
	}
}
