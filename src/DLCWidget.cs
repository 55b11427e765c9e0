/*
 * Shows a banner for the DLC id taken from dlcIdSteam. The widget deactivates itself in VR, on the
 * arcade platform, or when that id is MORAINE_LAKE or COUNT. OpenDLCUrl hands the id to
 * DLCManager.BuyDLC.
 */
using UnityEngine;
using UnityEngine.UI;
using KGFUtils;
using BitStrap;



public class DLCWidget : MonoBehaviour
{
	public Image dlcBanner;
	public Image dlcBannerBorder;

	[ReadOnly]
	public DLCManager.DLC_ID dlcId = DLCManager.DLC_ID.MORAINE_LAKE;
    public DLCManager.DLC_ID dlcIdSteam = DLCManager.DLC_ID.MORAINE_LAKE;
    public DLCManager.DLC_ID dlcIdSteamVR = DLCManager.DLC_ID.MORAINE_LAKE;
    public DLCManager.DLC_ID dlcIdGOG = DLCManager.DLC_ID.MORAINE_LAKE;
    public DLCManager.DLC_ID dlcIdWegame = DLCManager.DLC_ID.MORAINE_LAKE;
    public DLCManager.DLC_ID dlcIdOculus = DLCManager.DLC_ID.MORAINE_LAKE;

    void Start ()
	{
        dlcId = dlcIdSteam;
        if (VRManager.IsVROn())
        {
            gameObject.SetActive(false);
            return;
        }

        if (GlobalSettings.Instance.currentPlatform == GlobalSettings.Platform.ARCADE)
        {
            gameObject.SetActive(false);
            return;
        }

        if (dlcId == DLCManager.DLC_ID.MORAINE_LAKE || dlcId == DLCManager.DLC_ID.COUNT)
        {
            gameObject.SetActive(false);
            return;
        }

		// Reaching this line means the id passed every hide check above, and its settings supply
		// the banner sprite.
		dlcBanner.sprite = DLCManager.Instance.FindDLCSettings (dlcId).banner;

		// The border is hidden only for EQUIPMENT_01, and only when a border image is assigned.
		if (dlcBannerBorder && dlcId == DLCManager.DLC_ID.EQUIPMENT_01)
		{
			dlcBannerBorder.gameObject.SetActive (false);
		}
	}

	public void OpenDLCUrl ()
	{
		DLCManager.Instance.BuyDLC (dlcId);
	}
}
