/*
 * Plain data record of one footstep: its data, world position and rotation.
 */
using UnityEngine;

namespace Sellaro.FootstepPro
{
	public class FootInfo
	{
		public FootstepDataType Data;
		public Vector3 Position;
		public Quaternion Rotation;
	}
}
