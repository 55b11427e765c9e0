/*
 * Keeps this mask registered with the FootprintSystem singleton while it exists and is enabled: it
 * registers on Awake and on every enable, and unregisters on disable and on destroy.
 */
using UnityEngine;
using Sellaro.Utils;

namespace Sellaro.FootstepPro
{
	[AddComponentMenu("FootprintSystem/Dynamic Mask")]
	public class DynamicMask : MonoBehaviour
	{
		private void Awake()
		{
			Singleton<FootprintSystem>.Instance.RegisterMask(this);
		}

		private void OnEnable()
		{
			Singleton<FootprintSystem>.Instance.RegisterMask(this);
		}

		private void OnDisable()
		{
			// Unregistering is skipped once the singleton is no longer initialized.
			if (Singleton<FootprintSystem>.IsInitialized)
			{
				Singleton<FootprintSystem>.Instance.UnregisterMask(this);
			}
		}

		private void OnDestroy()
		{
			if (Singleton<FootprintSystem>.IsInitialized)
			{
				Singleton<FootprintSystem>.Instance.UnregisterMask(this);
			}
		}
	}
}
