/*
 * After each frame's updates, tints the material from a gradient chosen once at Start for ice or
 * normal levels. The gradient is sampled at the weather manager's hour divided by 24, so hour 12
 * samples the middle. Because the material is shared, every renderer using it changes too.
 */
using UnityEngine;

public class ColorDayTime : MonoBehaviour
{
	public Gradient timeColor = new Gradient();
	public Gradient timeColorWinter = new Gradient();

	Material material;
	WeatherLevelManager weatherLevelManager;

	bool isIceLevel = false;

	void Start ()
	{
		material = GetComponent<MeshRenderer>().sharedMaterial;
		weatherLevelManager = GameController.Instance.weatherLevelManager;
		isIceLevel = GameController.Instance.iceLevel;
	}

	void LateUpdate()
	{
		if (isIceLevel)
		{
			material.color = timeColorWinter.Evaluate(weatherLevelManager.GetFullTime() / 24f);
		}
		else
		{
			material.color = timeColor.Evaluate(weatherLevelManager.GetFullTime() / 24f);
		}
	}
}
