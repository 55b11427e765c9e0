/*
 * Sets the chosen rotation axes of a list of transforms to fixed Euler angles. It runs from an
 * inspector button, or once in Awake when resetOnAwake is set.
 */
using System.Collections.Generic;
using UnityEngine;
using BitStrap;

public class ResetTransform : MonoBehaviour
{
	public List<Transform> transforms = new List<Transform>();
	public bool posX;
	public bool posY;
	public bool posZ;

	public bool rotX;
	public bool rotY;
	public bool rotZ;

	public bool scaleX;
	public bool scaleY;
	public bool scaleZ;

	public bool resetOnAwake = false;

	public Vector3 pos = Vector3.zero;
	public Vector3 rot = Vector3.zero;
	public Vector3 scale = Vector3.one;

	Vector3 temp = Vector3.zero;

	//-------------------------------------------------------
	void Awake()
	{
		if(resetOnAwake == true)
		{
			Reset();
		}
	}

	//-------------------------------------------------------
	[Button]
	public void Reset()
	{
		foreach(Transform t in transforms)
		{
			// Starts from the current world Euler angles, so axes whose flag is off keep their
			// value. For example, with only rotY set and rot.y = 90, angles (10,20,30) become
			// (10,90,30).
			temp = t.eulerAngles;

			if(rotX == true)
			{
				temp.x = rot.x;
			}
			if(rotY == true)
			{
				temp.y = rot.y;
			}
			if(rotZ == true)
			{
				temp.z = rot.z;
			}

			t.eulerAngles = temp;
		}
	}
}
