/*
 * A quick-menu button that carries one action and passes its click to the VRQuickMenu found among
 * its parents. When hideMenuOnClick is set, it first closes the menu through HUDManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRQuickMenuButton : MonoBehaviour {

	public QuickMenuAction quickMenuAction;

    public enum QuickMenuAction
    {
        FLASHLIGHT, TIME_INC, TIME_DEC, RECENTER, HUNTER_VISION, EXIT_BOAT, BUG_REPORT,
		CHAT, ROD_STAND, MENU, STOP_ICE_FISHING, RECENTER_HUD, START_TOURNAMENT, STOP_FISHING
    };

	private VRQuickMenu vrQuickMenu;
	public bool hideMenuOnClick = true;

	private void OnEnable(){
		vrQuickMenu = GetComponentInParent<VRQuickMenu> ();
	}

	private void OnDisable(){
	}

	public void ClickButton(){
		if (hideMenuOnClick) {
			HUDManager.Instance.ShowVRQuickMenu (false);
		}

		vrQuickMenu.ButtonClicked (quickMenuAction);
	}


}
