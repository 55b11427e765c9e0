/*
 * Moves the object across the world X/Z plane from the Horizontal and Vertical input axes each
 * frame, then sets its height to a fixed offset above the ground found by a downward raycast.
 */
using UnityEngine;

namespace GarviFen.GrassShader
{
	public class SimpleMover : MonoBehaviour
	{
		public LayerMask rayCastLayers;

		public float speed = 5f;

		public float height = 0.5f;

		private void Update()
		{
			base.transform.position += speed * Vector3.right * Input.GetAxis("Horizontal") * Time.deltaTime;
			base.transform.position += speed * Vector3.forward * Input.GetAxis("Vertical") * Time.deltaTime;
			// The ray starts 1000 units up so ground higher than the object is still hit; with no
			// hit on these layers, the height is measured from world zero.
			if (Physics.Raycast(new Ray(base.transform.position + Vector3.up * 1000f, Vector3.down), out var hitInfo, float.PositiveInfinity, rayCastLayers))
			{
				Vector3 position = base.transform.position;
				position.y = hitInfo.point.y + height;
				base.transform.position = position;
			}
			else
			{
				Vector3 position2 = base.transform.position;
				position2.y = height;
				base.transform.position = position2;
			}
		}
	}
}
