/*
 * Empty MonoBehaviour; its Awake has no body, so adding it changes nothing.
 */
using UnityEngine;

public class DefferedDecal : MonoBehaviour
{
	public void Awake ()
    {
		
	}
}
