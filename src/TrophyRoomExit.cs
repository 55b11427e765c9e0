/*
 * Trophy room exit: pressing BOAT_ENTER goes through TryInteract to EnterTrophyRoom(false), and
 * looking at the exit toggles the cursor.
 */
using UnityEngine;

public class TrophyRoomExit : vp_Interactable {

	public override void UpdateSeeing(bool isSeeing)
	{
		if (isSeeingMe == isSeeing)
			return;

		TrophyRoomManager.Instance.trophyRoomGUI.ShowCursor(isSeeing);
		
		base.UpdateSeeing(isSeeing);
	}

	void Update(){
		if(UtilitiesInput.GetButtonDown("BOAT_ENTER"))
		{
			TryInteract(null);
		}
	}

	public override bool TryInteract(vp_PlayerEventHandler player){
		if (m_Player == null)
			m_Player = player;

		// Exits only on the frame the button goes down.
		if (UtilitiesInput.GetButtonDown("BOAT_ENTER") == false)
			return false;
		
		Exit();
		
		return true;
	}

	public void Exit(){
		TrophyRoomManager.Instance.EnterTrophyRoom(false);
	}
}
