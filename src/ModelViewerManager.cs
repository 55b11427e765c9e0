/*
 * Shows one equipment or fish model in a preview. It instantiates a prefab under modelParent and
 * renders it with modelCamera into a small or big render texture. Non-fish models spin on their
 * own. In big view the player can also zoom the field of view between 30 and 90 and turn the model
 * with the mouse, middle button held, or with the VR look axes. Turning uses rigidbody torque
 * while time runs and writes Euler angles directly when Time.deltaTime is 0. ModelViewerObject
 * reads modelCamera and equipmentObject from this manager.
 */
using PostEffects = UnityEngine.PostProcessing.PostProcessingBehaviour;
using UnityEngine;
using UnityEngine.UI;
using BitStrap;

public class ModelViewerManager : MonoBehaviour
{
	public Camera modelCamera;
	public RenderTexture renderTextureSmall;
	public RenderTexture renderTextureBig;
	public Color bgColorSmall = Color.black;
	public Color bgColorBig = Color.black;
	[ReadOnly]
	public bool rotateSmall = true;
	public bool rotate = true;
	public float baitSizeFactor = 16;
	[Header("Animations")]
	public float zoomSpeed = 1;
	public float rotateSpeed = 30;
	public float rotateBigSpeed = 10;
	public float inputRotateSpeed = 30;
	/// <summary>
	/// Torque scale used while time runs; inputRotateSpeed is the direct angle rate used while time
	/// is stopped.
	/// </summary>
	public float inputRotateForce = 1500;
	public Transform modelParent;
	public Text header;
	Rigidbody modelParentRigidbody;

	[ReadOnly]
	public ModelViewerObject currentObject;
	[ReadOnly]
	public bool isBigView = false;
	[ReadOnly]
	public ModelViewerObject myPrefab;
	[ReadOnly]
	public EquipmentObject equipmentObject;

	void Awake()
	{
		Initialize();
	}

	/// <summary>
	/// Starts in the small view at a 60° field of view, the same value ChangeView restores.
	/// </summary>
	public void Initialize()
	{
		modelParentRigidbody = modelParent.GetComponent<Rigidbody>();
		modelCamera.targetTexture = renderTextureSmall;
		modelCamera.fieldOfView = 60;
	}

	public void InstantiateObject(EquipmentObject selectedObject)
	{
		// Set before the inner call because ModelViewerObject.Initialize reads equipmentObject
		// through the manager to size bait.
		equipmentObject = selectedObject;

		if (equipmentObject != null)
		{
			InstantiateObject(equipmentObject.prefab.GetComponent<ModelViewerObject>(), selectedObject.GetFullName());
		}
		else
		{
			InstantiateObject(null, string.Empty);
		}
	}

	public void InstantiateObject(ModelViewerObject prefab, string objectName)
	{
		if (currentObject)
		{
			// DestroyImmediate removes the old model now rather than at the end of the frame, so
			// it never sits beside the new one.
			DestroyImmediate(currentObject.gameObject);
		}

		modelParent.transform.localPosition = Vector3.zero;
		rotate = true;
		myPrefab = prefab;

		if (prefab)
		{
			currentObject = Instantiate(prefab);
			currentObject.transform.parent = modelParent;
			Utilities.SetLayerRecursively(currentObject.gameObject, LayerMask.NameToLayer("Bait"));
			// Must be assigned before Initialize, which dereferences the manager.
			currentObject.modelViewerManager = this;
			currentObject.Initialize();
			// Assigning transform.parent keeps world scale, so the local scale is reset to the
			// prefab's value.
			currentObject.transform.localScale = prefab.transform.localScale;

			if (header != null)
			{
				header.text = Utilities.GetTranslation(objectName);
			}

			// Fish get a fixed -120° yaw and their watch material. The materials array is a copy,
			// so the slot is changed and the array assigned back.
			if (MultiTagsHelperMethods.HasTag(currentObject.gameObject, "FISH") == true)
			{
				modelParent.localEulerAngles = new Vector3(0, -120, 0);
				Fish fish = currentObject.gameObject.GetComponent<Fish>();

				if (fish.mainMaterialId == 0)
				{
					fish.rigRenderer.material = fish.watchMaterial;
				}
				else
				{
					Material[] materials = fish.rigRenderer.materials;
					materials[fish.mainMaterialId] = fish.watchMaterial;
					fish.rigRenderer.materials = materials;
				}
			}
		}
		else
		{
			// With no prefab the old model is still destroyed and the viewer stays empty; the
			// header keeps its old text.
			equipmentObject = null;
		}
	}

	void Update()
	{
		// Cheat keys: V swaps a skybox background with post effects for a solid colour without
		// them, R toggles small-view spin, and KeyCode.Mouse3 toggles spin in every view.
		if (GlobalSettings.Instance.turnOnCheats)
		{

			if (Input.GetKeyDown(KeyCode.V))
			{
				if (modelCamera.clearFlags == CameraClearFlags.Skybox)
				{
					modelCamera.clearFlags = CameraClearFlags.SolidColor;
					modelCamera.GetComponent<PostEffects>().enabled = false;
				}
				else
				{
					modelCamera.clearFlags = CameraClearFlags.Skybox;
					modelCamera.GetComponent<PostEffects>().enabled = true;
				}
			}

			if (Input.GetKeyDown(KeyCode.R))
			{
				rotateSmall = !rotateSmall;
			}

			if (Input.GetKeyDown(KeyCode.Mouse2 + 1))
			{
				rotate = !rotate;
			}
		}

		if (isBigView == true)
		{
			if (VRManager.IsVROn() == true)
			{
				float lookUp = VRInputManager.GetAxis("LOOK_VERTICAL");
				float lookSide = VRInputManager.GetAxis("LOOK_HORIZONTAL");

				// Each stick axis acts only while the other stays small. With side 0.2 and up 0.2
				// the model turns, and with both at 0.3 or more nothing happens.
				if (Mathf.Abs(lookSide) > 0.1f &&
				    Mathf.Abs(lookUp) < 0.3f)
				{
					if (Time.deltaTime != 0)
					{
						// Uses the same torque as the mouse, scaled down to 0.3.
						modelParentRigidbody.AddTorque(modelParent.up * lookSide * Time.deltaTime * inputRotateForce * 0.3f);
					}
					else
					{
						Vector3 eulers = modelParent.localEulerAngles + new Vector3(0, lookSide * Time.unscaledDeltaTime * inputRotateSpeed, 0);
						// A single correction keeps y within 0 to 360, which holds while one step
						// is under 360°.
						if (eulers.y > 360)
						{
							eulers.y -= 360;
						}
						else if (eulers.y < 0)
						{
							eulers.y += 360;
						}

						modelParent.localEulerAngles = eulers;
					}
				}
				else if (Mathf.Abs(lookUp) > 0.1f &&
				         Mathf.Abs(lookSide) < 0.3f)
				{
					// Pushing up lowers the field of view, which zooms in, clamped to 30–90.
					modelCamera.fieldOfView += zoomSpeed * -lookUp * Time.unscaledDeltaTime * 0.3f;
					modelCamera.fieldOfView = Mathf.Clamp(modelCamera.fieldOfView, 30, 90);
				}

				// Auto-spin pauses while the stick turns the model; fish never spin on their own.
				if (rotate == true &&
				    Mathf.Abs(lookSide) < 0.1f &&
				    currentObject &&
				    MultiTagsHelperMethods.HasTag(currentObject.gameObject, "FISH") == false)
				{
					modelParent.localEulerAngles += modelParent.up * rotateSpeed * Time.unscaledDeltaTime;
				}
			}
			else
			{
				// Holding the middle button stops auto-spin while the player drags the model.
				if (rotate == true &&
				    Input.GetKey(KeyCode.Mouse2) == false &&
				    currentObject &&
				    MultiTagsHelperMethods.HasTag(currentObject.gameObject, "FISH") == false)
				{
					modelParent.localEulerAngles += modelParent.up * rotateSpeed * Time.unscaledDeltaTime;
				}

				if (Input.GetAxis("Mouse ScrollWheel") != 0)
				{
					// Only the scroll direction counts: each frame with scroll moves the field of
					// view by zoomSpeed times unscaled frame time, about 0.017° at zoomSpeed 1 and
					// 60 fps. Scrolling down widens it.
					modelCamera.fieldOfView += zoomSpeed * (Input.GetAxis("Mouse ScrollWheel") < 0 ? 1 : -1) * Time.unscaledDeltaTime;
					modelCamera.fieldOfView = Mathf.Clamp(modelCamera.fieldOfView, 30, 90);
				}
			}
		}
		else
		{
			if (rotateSmall == true &&
			    rotate == true &&
			    currentObject &&
			    MultiTagsHelperMethods.HasTag(currentObject.gameObject, "FISH") == false)
			{
				modelParent.localEulerAngles += modelParent.up * rotateSpeed * Time.unscaledDeltaTime;
			}
		}

		// FixedUpdate does not run while Time.timeScale is 0, so input is read here instead.
		if (Time.deltaTime == 0)
		{
			UpdateRotateInput();
		}
	}

	void FixedUpdate()
	{
		// While time runs, input is applied in the physics step because it adds torque.
		if (Time.deltaTime != 0)
		{
			UpdateRotateInput();
		}
	}

	/// <summary>
	/// Mouse drag only; VR input is handled in Update.
	/// </summary>
	public void UpdateRotateInput()
	{
		if (VRManager.IsVROn() == true)
		{
			return;
		}

		if (isBigView == true)
		{
			if (Input.GetKey(KeyCode.Mouse2) == true && Input.GetAxis("Mouse X") != 0)
			{
				if (Time.deltaTime != 0)
				{
					// Inside FixedUpdate Time.deltaTime is the fixed step. For example, Mouse X 2,
					// step 0.02 and force 1500 give a torque of -60 about up.
					modelParentRigidbody.AddTorque(modelParent.up * -Input.GetAxis("Mouse X") * Time.deltaTime * inputRotateForce);
				}
				else
				{
					Vector3 eulers = modelParent.localEulerAngles + new Vector3(0, -Input.GetAxis("Mouse X") * Time.unscaledDeltaTime * inputRotateSpeed, 0);
					if (eulers.y > 360)
					{
						eulers.y -= 360;
					}
					else if (eulers.y < 0)
					{
						eulers.y += 360;
					}

					modelParent.localEulerAngles = eulers;
				}
			}
		}
	}

	/// <summary>
	/// Does nothing without a model. Switches the render target, resets the field of view to 60,
	/// stops any spin and sets the yaw to -120 for fish or -90 for other models.
	/// </summary>
	public void ChangeView(bool big)
	{
		if (currentObject == null)
		{
			return;
		}

		modelCamera.targetTexture = big == true ? renderTextureBig : renderTextureSmall;
		modelCamera.fieldOfView = 60;
		// Clears torque-driven spin carried over from the previous view.
		modelParentRigidbody.velocity = Vector3.zero;
		modelParentRigidbody.angularVelocity = Vector3.zero;

		if (MultiTagsHelperMethods.HasTag(currentObject.gameObject, "FISH") == true)
		{
			modelParent.localEulerAngles = new Vector3(0, -120, 0);
		}
		else
		{
			modelParent.localEulerAngles = new Vector3(0, -90, 0);
		}

		isBigView = big;
	}

	[Button]
	public void SavePng()
	{
		string path = Application.dataPath + "/" + currentObject.name + ".png";
		Utilities.RenderTextureToPng(renderTextureBig, path);
	}
}
