/*
 * A button handler that recenters VR through OvrRecenter or Recenter, chosen by ovrRecenter.
 */
using UnityEngine;

public class VRRecenterButton : MonoBehaviour {
	public bool ovrRecenter;
	public void VRRecenter(){
		if (ovrRecenter)
		{
			VRManager.Instance.OvrRecenter();
		}
		else
		{
			VRManager.Instance.Recenter();
		}
	}
}
