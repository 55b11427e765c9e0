using UnityEngine;

/// <summary>
/// Class that works as a spawner for the player's experience widget.
/// </summary>
public class PlayerExperienceWidgetSpawner : MonoBehaviour
{
	/// <summary>
	/// The target player's experience widget.
	/// </summary>
	public PlayerExperienceWidget playerExperienceWidgetPrefab;
	
	/// <summary>
	/// Its experience widget with tooltip?
	/// </summary>
	public bool withTooltip;
	
	/// <summary>
	/// Smoothly add or remove experience?
	/// </summary>
	public bool smoothChange;
	
	/// <summary>
	/// Start enabled?
	/// </summary>
	public bool startEnabled = true;
	
	/// <summary>
	/// Our function for the Awake event.
	/// </summary>
	void Awake()
	{
		/// Spawn the experience widget
		PlayerExperienceWidget clone = Instantiate(playerExperienceWidgetPrefab);
		// Parented without keeping world position, then position and scale reset so the clone sits
		// at the spawner's origin at unit size.
		clone.transform.parent = transform;
		clone.transform.localPosition = Vector3.zero;
		clone.transform.localScale = Vector3.one;
		clone.withTooltip = withTooltip;
		clone.smoothChange = smoothChange;
		// Flags are copied before Initialize so it applies the spawner's values rather than the
		// prefab's.
		clone.enabled = startEnabled;
		clone.Initialize();
	}
}
