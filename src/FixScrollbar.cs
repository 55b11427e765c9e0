/*
 * Sets the Scrollbar on the same object to value 1, the end of its range, when the object wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class FixScrollbar : MonoBehaviour
{
	private Scrollbar scrollbar;

	private void Awake()
	{
		scrollbar = GetComponent<Scrollbar>();
		scrollbar.value = 1;
	}
}
