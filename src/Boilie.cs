/*
 * Models a thrown bait ball. Once it reaches water level after a short arming delay, it switches
 * to water drag, plays splash effects and opens an attraction box reaching from the ball up to the
 * surface. Throw enables physics and, outside arcade and sandbox play, takes one unit from the
 * equipped stock, unequipping the bait when none is left. After the optional surface overlay has
 * faded in, each frame both the overlay's alpha and the ball's scale follow currentAmount/amount
 * while Eat drains currentAmount over time. Reaching zero destroys the object.
 */
using UnityEngine;
using BitStrap;

public class Boilie : MonoBehaviour
{
	public GameObject       ballModel;
	public GameObject       dissolveModel;
	public MeshRenderer     onWaterMesh;
	/// <summary>
	/// Holds the running surface fade-in tween. It is null before the splash and again once the
	/// tween's completion callback has run.
	/// </summary>
	LTDescr					tweenOnWaterMesh;

	[HideInInspector]	public bool hitWater;
	[HideInInspector]	public Rigidbody rigidbody;
	public BoxCollider      attractCollider;
	[ReadOnly]              public bool			canHitWater;

	public FishLikesParams  fishLikesParams;

	public float			amount = 10;
	/// <summary>
	/// Remaining bait. Awake starts it at amount, and Eat clamps it to 0 just before destroying the
	/// object.
	/// </summary>
	[ReadOnly]				public float			currentAmount = 10;
	public float            disappearSpeed = 1f;
	public float            waterDrag = 20;
	/// <summary>
	/// Feeder reads this to speed up its drain, and nothing in this class changes it.
	/// </summary>
	public int				fishCounter = 0;
	public int              maxFishes = 3;

	public Vector2          rippleForce = new Vector2(20, 1);

	public void Awake() 
	{
		currentAmount = amount;

		rigidbody = GetComponent<Rigidbody>();

		if (attractCollider == null) attractCollider = GetComponentInChildren<BoxCollider>();
		// Starts hidden at unit scale, and Update sizes and shows it only after the water hit.
		attractCollider.transform.localScale = new Vector3(1, 1, 1);
		attractCollider.gameObject.SetActive(false);

		if (onWaterMesh)
		{
			onWaterMesh.gameObject.SetActive(false);
			// Alpha starts at zero so the fade tween started in HitWater has something to fade up
			// from.
			onWaterMesh.material.color = new Color(
				onWaterMesh.material.color.r,
				onWaterMesh.material.color.g,
				onWaterMesh.material.color.b,
				0f
				);
		}
	}

	public void Update()
	{
		if (ballModel == null) return;

		if (!hitWater) {
			// canHitWater stays false for half a second after Throw, so a ball already at or below
			// y 0 when thrown is not splashed at once.
			if (transform.position.y <= 0 && canHitWater) HitWater();
		}
		if (hitWater) {
			attractCollider.gameObject.SetActive(true);
			// The box is flipped upside down, its height is the ball's depth below y 0, and its
			// centre sits half that height along the flipped local axis, so it spans from the ball
			// up to the surface. At depth 3, size y is 3 and center y is -1.5.
			attractCollider.transform.eulerAngles =new Vector3(-180, 0, 0);
			attractCollider.size =new Vector3(attractCollider.size.x, Mathf.Abs(transform.position.y), attractCollider.size.z);
			attractCollider.center =new Vector3(0, -attractCollider.size.y * .5f, 0);

			// The ball shrinks linearly with what is left: amount 10 and currentAmount 4 give
			// scale 0.4.
			ballModel.transform.localScale = Vector3.one * (currentAmount / amount);
			if (onWaterMesh) onWaterMesh.transform.rotation = Quaternion.identity;

			// While the fade-in tween runs, neither alpha nor amount changes; the completion
			// callback clears the tween reference to let dissolving begin.
			if (tweenOnWaterMesh == null || tweenOnWaterMesh.direction == 0f)
			{
				if (onWaterMesh) onWaterMesh.material.color = new Color(
				onWaterMesh.material.color.r,
				onWaterMesh.material.color.g,
				onWaterMesh.material.color.b,
				(currentAmount / amount)
				);
				// Drains disappearSpeed units per second. With amount 10 and speed 1, the ball
				// lasts about ten seconds after the fade, or less if other callers also use Eat.
				Eat(disappearSpeed * Time.deltaTime);
			}
		}
	}

	public void Throw()
	{
		rigidbody.isKinematic = false;
		rigidbody.useGravity = true;

		// Arms water detection after half a second.
		LeanTween.delayedCall(.5f, () => { canHitWater = true; });

		//reset equipment
		if (GlobalSettings.Instance && GlobalSettings.Instance.currentPlatform != GlobalSettings.Platform.ARCADE && !GlobalSettings.Instance.playerSettings.IsSandbox())
		{
			EquipmentObject equipment = GlobalSettings.Instance.equipmentManager.GetCurrentEquipment(EquipmentObject.EquipmentType.BOILIE);
			// Each throw takes one unit. When the stock is already zero or below, it is clamped
			// and the bait unequipped instead of decremented.
			if (equipment.amount <= 0)
			{
				equipment.amount = 0;
				GlobalSettings.Instance.equipmentManager.UnequipObject(EquipmentObject.EquipmentType.BOILIE, -1);
				HUDManager.Instance.UpdateControls();
			}
			else
			{
				equipment.amount--;
			}

			GlobalSettings.Instance.equipmentManager.Save();
		}
	}

	public void Eat(float eatAmount)
	{
		if (ballModel == null) return;

		currentAmount -= eatAmount;
		if (currentAmount <= 0)
		{
			currentAmount = 0;
			// Destroying the object also ends the per-frame drain in Update.
			Destroy(gameObject);
		}
	}

	public void  HitWater()
	{
		AudioController.Play("SplashBoilie_01", transform.position, transform);
		// Heavy drag slows the sinking once the ball is in water.
		rigidbody.drag = waterDrag;
		rigidbody.freezeRotation = true;

		// water effects
		GameController.Instance.waterEffectsManager.PlaySplashParticle(
		(!GameController.Instance.iceLevel ? 
			WaterEffectsManager.SplashSize.LARGE : 
			WaterEffectsManager.SplashSize.SMALL
		), 
		new Vector3(transform.position.x, (GameController.Instance.iceLevel ? 0.2f : 0.2f), transform.position.z),
		new Vector3(-90, 0, 0), null);
		GameController.Instance.PlayWaterRipple(transform.position, rippleForce.x, rippleForce.y);

		if (onWaterMesh) 
		{
			onWaterMesh.gameObject.SetActive(true);
			UltimateWater.WaterFloat water = onWaterMesh.GetComponent<UltimateWater.WaterFloat>();
			water.enabled = true;

			// Fades the overlay to full alpha over six seconds after a two-second delay, so
			// draining starts about eight seconds after the splash.
			tweenOnWaterMesh = LeanTween.alpha( onWaterMesh.gameObject, 1f, 6f )
				.setOnComplete( () => { tweenOnWaterMesh = null; })
				.setDelay(2f);
		}

		// Set last, so the next Update shows the attraction box and starts draining.
		hitWater = true;
	}

	public float GetFishInterest(Fish.Species species)
	{
		// Delegates to the bait's preference table, which Feeder may overwrite with its loaded
		// bait's entries.
		return fishLikesParams.GetFishInterest(species);
	}
}
