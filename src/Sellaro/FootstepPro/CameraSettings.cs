/*
 * Component tied to a Camera that carries one public Disable flag, true by default.
 */
using Sellaro.Utils;
using UnityEngine;

namespace Sellaro.FootstepPro
{
	[RequireComponent(typeof(Camera))]
	[AddComponentMenu("FootprintSystem/Camera Settings")]
	public class CameraSettings : MonoBehaviour
	{
		public bool Disable = true;
	}
}
