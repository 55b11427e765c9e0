/*
 * Methods marked [Button] find a fish model's named bone transforms and wire them into animation
 * components, and Update keeps per-part rotations applied each frame. GetPartsFromName and
 * SetOnFishPart2 fill the name-to-transform table fishParts2. CopyToDFromC aligns a "_D" model
 * with a "_C" model, copies FishPartAnim components across by object name and rebinds the mouth
 * references. SetTransforms then pushes fixed fishParts2 slots into FishAnimSwim targets and
 * fishParts. AddAnimComponent prepares fishParts and rotations, and UpdateParts writes those
 * rotations into the parts' FishPartAnim finish rotations.
 */
using BitStrap;
using UnityEngine;

public class FishBuildHelper : MonoBehaviour
{
	[System.Serializable]
	public struct stFishPart
	{
		public string name;
		public Transform transform;
	}

	/// <summary>
	/// SetTransforms rebuilds this array from fishParts2 slots 7 to 11 and 6, in that order.
	/// AddAnimComponent and UpdateParts read it index-aligned with rotations.
	/// </summary>
	[Tooltip("parts: jaw, fin.l, fin.r, fin_bootom.l,fin_bootom.l, tail")]
	public Transform[] fishParts;
	/// <summary>
	/// rotations holds the target Euler angles per fishParts entry. diferent holds finishRotation
	/// minus startRotation per entry and is filled by UpdateParts.
	/// </summary>
	public Vector3[]   rotations;
	public Vector3[]   diferent;
	/// <summary>
	/// When true, UpdateParts enables each part's FishPartAnim every frame; when false it disables
	/// them.
	/// </summary>
	public bool        update;

	/// <summary>
	/// AddAnimComponent returns early when the part count equals this value.
	/// </summary>
	int lastNumParts;

	/// <summary>
	/// This table has a fixed order. Slots 0 to 6 feed FishAnimSwim.animParts, slots 7 to 11 and 6
	/// feed fishParts, and slot 7 is taken as the mouth.
	/// </summary>
	public stFishPart[] fishParts2;

	public FishAnimSwim[] fishAnims;
	[Button]
	public void GetPartsFromName(Transform t = null)
	{
		// Searches this object's hierarchy, or t's when t is given; GetComponentsInChildren
		// includes the root itself. Each slot is cleared first, so a name with no match ends up
		// null, and when names repeat the first transform found wins.
		Transform[] transforms = GetComponentsInChildren<Transform>();
		if(t)
		{
			transforms = t.GetComponentsInChildren<Transform>();
		}

		for(int i = 0; i < fishParts2.Length; i++)
		{
			fishParts2[i].transform = null;
			foreach(Transform transform in transforms)
			{
				if(transform.name == fishParts2[i].name)
				{
					fishParts2[i].transform = transform;
					break;
				}
			}
		}
	}

	[Button]
	public void CopyToDFromC()
	{
		// All slots are cleared first. Only parts found under the _D model are set again, by
		// GetPartsFromName and SetOnFishPart2.
		for(int i = 0; i < fishParts2.Length; i++)
		{
			fishParts2[i].transform = null;
		}

		Animator[] animators = GetComponentsInChildren<Animator>();
		int        fishC     = -1;
		int        fishD     = -1;
		for(int n = 0; n < animators.Length; n++)
		{
			// IndexOf > 0 needs the marker after the first character, so a name that begins with
			// _C is not taken. The first matching Animator wins.
			if(animators[n].name.IndexOf("_C") > 0)
			{
				fishC = n;
				break;
			}
		}

		for(int n = 0; n < animators.Length; n++)
		{
			if(animators[n].name.IndexOf("_D") > 0)
			{
				fishD = n;
				break;
			}
		}

		// If either model is missing, nothing changes apart from the slots cleared above.
		if(fishC == -1 || fishD == -1)
		{
			return;
		}
		GetPartsFromName(animators[fishD].transform);

		animators[fishD].transform.position = animators[fishC].transform.position;
		animators[fishD].transform.rotation = animators[fishC].transform.rotation;
		animators[fishD].transform.localScale = animators[fishC].transform.localScale;

		// Each FishPartAnim under C is copied onto every D transform with the same object name,
		// and each matched transform is recorded in fishParts2.
		FishPartAnim[] copy     = animators[fishC].GetComponentsInChildren<FishPartAnim>();
		Transform[]    paste    = animators[fishD].GetComponentsInChildren<Transform>();
		foreach(var copyObj in copy)
		{
			for(int i = 0; i < paste.Length; i++)
			{
				if(copyObj.name == paste[i].name)
				{
					CopyComponent(copyObj, paste[i].gameObject);

					SetOnFishPart2(paste[i]);
				}
			}
		}

		// Fish.mouth keeps its object but is reparented onto the D transform named like its
		// current parent, using the first name match.
		Fish fishScript = GetComponent<Fish>();
		foreach(var t in paste)
		{
			if(fishScript.mouth.parent.name == t.name)
			{
				fishScript.mouth.parent = t;
				break;
			}
		}

		// The controller's mouth switches to the FishPartAnim on the same-named D transform, which
		// is null if none was copied there.
		FishAnimationController animController = GetComponent<FishAnimationController>();
		foreach(var t in paste)
		{
			if(animController.mouth.name == t.name)
			{
				animController.mouth = t.GetComponent<FishPartAnim>();
				break;
			}
		}

		// This runs last so that the animation targets read the fishParts2 entries set above.
		SetTransforms();
	}

	void SetOnFishPart2(Transform t)
	{
		// Unlike GetPartsFromName, this does not stop at the first match, so every slot with that
		// name points at t.
		for(int i = 0; i < fishParts2.Length; i++)
		{
			if(fishParts2[i].name == t.name)
			{
				fishParts2[i].transform = t;
			}
		}
	}

	private T CopyComponent<T>(T original, GameObject destination) where T : Component
	{
		// The runtime type is used, so a subclass is copied as itself. An existing component of
		// that type on the destination is reused, otherwise one is added. Only public fields are
		// copied by reflection, not properties, and reference fields keep pointing at the source's
		// objects.
		System.Type type       = original.GetType();
		Component   copy       = destination.GetComponent(type);
		if(copy == null)
		{
			copy = destination.AddComponent(type);
		}
		System.Reflection.FieldInfo[] fields = type.GetFields();
		foreach(System.Reflection.FieldInfo field in fields)
		{
			field.SetValue(copy, field.GetValue(original));
		}

		return copy as T;
	}

	[Button]
	public void SetTransforms()
	{
		// fishParts2 needs at least 12 entries and each FishAnimSwim at least 7 animParts; slot i
		// of fishParts2 goes to animParts[i].
		for(int n = 0; n < fishAnims.Length; n++)
		{
			for(int i = 0; i < 7; i++)
			{
				fishAnims[n].animParts[i].target = fishParts2[i].transform;
			}
		}

		// Parts 0 to 4 come from slots 7 to 11, and part 5 comes from slot 6, which also feeds
		// animParts[6].
		fishParts    = new Transform[6];
		fishParts[0] = fishParts2[7].transform;
		fishParts[1] = fishParts2[8].transform;
		fishParts[2] = fishParts2[9].transform;
		fishParts[3] = fishParts2[10].transform;
		fishParts[4] = fishParts2[11].transform;
		fishParts[5] = fishParts2[6].transform;
	}

	[Button]
	public void GetNameFromParts()
	{
	}

	[Button]
	public void AddAnimComponent()
	{
		// Returns early on a missing or empty list, or when the count equals lastNumParts.
		if(fishParts == null || fishParts.Length == 0)
		{
			return;
		}

		if(fishParts.Length == lastNumParts)
		{
			return;
		}

		// Rotations already set below the old length are kept, and new indices are seeded from
		// each part's current local Euler angles. For example, growing from 4 to 6 parts keeps
		// rotations 0 to 3 and reads 4 and 5 from the transforms.
		int       numOldRotation = 0;
		if(rotations != null)
		{
			numOldRotation = rotations.Length;
		}
		Vector3[] oldRotations   = new Vector3[fishParts.Length];
		// diferent is resized here and stays zeroed until UpdateParts writes into it.
		diferent = new Vector3[fishParts.Length];
		int       n              = 0;
		foreach(Transform t in fishParts)
		{
			// An added FishPartAnim starts disabled, with start and finish both set to the part's
			// current local rotation.
			FishPartAnim anim = t.GetComponent<FishPartAnim>();
			if(!anim)
			{
				anim                = t.gameObject.AddComponent<FishPartAnim>();
				anim.enabled        = false;
				anim.updateInEditor = true;
				anim.startRotation  = t.transform.localRotation.eulerAngles;
				anim.finishRotation = t.transform.localRotation.eulerAngles;
			}

			if(n < numOldRotation)
			{
				oldRotations[n] = rotations[n];
			}
			else
			{
				oldRotations[n] = t.transform.localRotation.eulerAngles;
			}

			n++;
		}

		rotations = oldRotations;

		FishAnimationController animController = GetComponent<FishAnimationController>();
		if(animController)
		{
			// Slot 7 of fishParts2 must hold a transform here, because it is taken as the mouth.
			animController.mouth = fishParts2[7].transform.GetComponent<FishPartAnim>();
		}
	}

	public void UpdateParts()
	{
		// Nothing happens until AddAnimComponent has made rotations the same length as fishParts;
		// diferent must be at least that long too.
		if(rotations == null || fishParts == null || rotations.Length != fishParts.Length)
		{
			return;
		}

		for(int n = 0; n < fishParts.Length; n++)
		{
			FishPartAnim anim = fishParts[n].GetComponent<FishPartAnim>();
			if(anim)
			{
				anim.enabled = update;
				// Only a changed rotation is applied. finishRotation takes it, the world rotation
				// is set from it, and the offset from start is stored; for example, start (0,10,0)
				// and rotation (0,30,0) give diferent (0,20,0).
				if(rotations[n] != anim.finishRotation)
				{
					anim.finishRotation         = rotations[n];
					anim.transform.rotation     = Quaternion.Euler(rotations[n]);
					diferent[n]                 = anim.finishRotation - anim.startRotation;
				}
			}
		}
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// This runs every frame, so changes to rotations and to update are applied as they happen.
		UpdateParts();
	}
}
