/*
 * A free-fly camera. Each frame, Update moves it with WASD/QE along its own axes at a speed picked
 * by modifier keys, and turns it with the mouse. AttachToTarget parents it to a given transform at
 * a fixed offset and turns off several of the fishing player's camera components, or hands it back
 * to the player when the target is null.
 */
using BitStrap;
using UnityEngine;

public class MyFreeCamera : MonoBehaviour
{
	private Camera localCamera;

	public bool fakeboatCamera;

	[ReadOnly]
	public Transform target;

	[SerializeField]
	private float speed = 1f;

	[SerializeField]
	private float shiftSpeed = 3f;

	[SerializeField]
	private float ctrlSpeed = 0.3f;

	[SerializeField]
	private float mouseSensitivity = 2f;

	public bool needMouseBtn = true;

	private void Awake()
	{
		localCamera = GetComponent<Camera>();
	}

	private void Update()
	{
		// Shift is checked first, so it wins when both modifiers are held: with the defaults,
		// speed becomes 3 rather than 0.3.
		float num = speed;
		if (Input.GetKey(KeyCode.LeftShift))
		{
			num = shiftSpeed;
		}
		else if (Input.GetKey(KeyCode.LeftControl))
		{
			num = ctrlSpeed;
		}
		// This flag stops only the keyboard movement; mouse look below still runs.
		if (!fakeboatCamera)
		{
			if (Input.GetKey(KeyCode.W))
			{
				// Scaling by deltaTime makes speed per second: at speed 1 and 60 fps, each frame
				// moves about 0.0167 units.
				base.transform.position += base.transform.forward * num * Time.deltaTime;
			}
			if (Input.GetKey(KeyCode.S))
			{
				base.transform.position -= base.transform.forward * num * Time.deltaTime;
			}
			if (Input.GetKey(KeyCode.A))
			{
				base.transform.position -= base.transform.right * num * Time.deltaTime;
			}
			if (Input.GetKey(KeyCode.D))
			{
				base.transform.position += base.transform.right * num * Time.deltaTime;
			}
			if (Input.GetKey(KeyCode.Q))
			{
				base.transform.position -= base.transform.up * num * Time.deltaTime;
			}
			if (Input.GetKey(KeyCode.E))
			{
				base.transform.position += base.transform.up * num * Time.deltaTime;
			}
		}
		// Mouse look runs only when there is no GameController instance or the cursor is hidden.
		if (!GameController.Instance || !Cursor.visible)
		{
			if (Input.GetMouseButton(1) || !needMouseBtn)
			{
				// The raw mouse delta times the sensitivity is added with no clamping: a delta of
				// 0.5 turns 1 degree. Mouse Y is negated so that moving the mouse up pitches the
				// view up.
				base.transform.localEulerAngles += new Vector3(0f - Input.GetAxisRaw("Mouse Y"), 0f, 0f) * mouseSensitivity;
				base.transform.localEulerAngles += new Vector3(0f, Input.GetAxisRaw("Mouse X"), 0f) * mouseSensitivity;
			}
		}
	}

	public void AttachToTarget(Transform newTarget)
	{
		if ((bool)newTarget)
		{
			base.transform.parent = newTarget;
			// This sets a fixed offset above the target, pitched 89 degrees, so the camera looks
			// almost straight down.
			base.transform.localPosition = new Vector3(0f, 1.3f, -0.3f);
			base.transform.localEulerAngles = new Vector3(89f, -90f, 0f);
			// Mouse look needs the right button again while attached.
			needMouseBtn = true;
			GameController.Instance.fishingPlayer.waterCamera.enabled = false;
			GameController.Instance.fishingPlayer.underwaterWaterCamera.enabled = false;
			GameController.Instance.fishingPlayer.depthOfField.enabled = false;
			GameController.Instance.fishingPlayer.ufpsCamera.GetComponent<AmplifyMotionEffect>().enabled = false;
		}
		else
		{
			// Assigning the parent keeps the current world pose, and the components disabled above
			// stay as they are.
			base.transform.parent = GameController.Instance.fishingPlayer.transform;
		}
	}
}
