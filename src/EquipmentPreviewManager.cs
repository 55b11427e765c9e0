/*
 * Runs an equipment viewing scene that is driven by the keyboard. Keys step through skyboxes,
 * change the light intensity, toggle the GUI, pause or resume iTweens, switch between two preview
 * lists and move through the previews in a list. currentPreviews points at one of the two lists,
 * and currentPreview indexes into it. The camera jumps to the chosen preview's cameraPosition.
 * Every skybox or light change re-renders the reflection probe so that reflections match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class EquipmentPreviewManager : MonoBehaviour 
{     
	public int currentSkybox;               // the active skybox
	public List<Material> skyboxes = new List<Material>(); // all skyboxes
	[HideInInspector]
	public ReflectionProbe reflectionProbe; // the active reflection probe
	public Light mainLight;         // the active light
	public GameObject equipmentGui;         // Gui stop / start
	public float lightIntensityChange = 0.1f; // light intensity much

	public List<EquipmentPreview> previews = new List<EquipmentPreview>();
	public List<EquipmentPreview> previewsDLC = new List<EquipmentPreview>();

	[HideInInspector]
	public List<EquipmentPreview> currentPreviews;
	[HideInInspector]
	public int currentPreview;
	public Camera camera;

	public static bool wasInEquipmentTest = false;

	// Use this for initialization
	void Start() 
	{
		// A ReflectionProbe must exist in the scene, because RenderProbe is called on it here and
		// after each skybox or light change.
		reflectionProbe = FindObjectOfType<ReflectionProbe>();
		reflectionProbe.RenderProbe();

		currentPreviews = previews;
		HideAll();
		// The previews list needs at least one entry; ChangePreview then places the camera using
		// the current index.
		currentPreviews[0].gameObject.SetActive(true);

		ChangePreview();
		// Uses the currentSkybox value as it stands, without wrapping it.
		ChangeSkybox();
		
		wasInEquipmentTest = true;
	}

	// Update is called once per frame
	void Update() 
	{
		// Change the skybox
		if (Input.GetKeyDown(KeyCode.C))
		{
			ChangeSkybox(false);
		}
		else if (Input.GetKeyDown(KeyCode.V))
		{
			ChangeSkybox(true);
		}

		// Show / Hide GUI
		if (Input.GetKeyDown(KeyCode.G))
		{
			ToggleGUI();
		}

		// Change light intensity
		if (Input.GetKeyDown(KeyCode.Z))
		{
			// The bound is checked before the step, so the intensity can end up one step beyond
			// it: for example, 0.55 drops to 0.45 and then stops.
			if (mainLight.intensity > 0.5f)
			{
				mainLight.intensity -= lightIntensityChange;
				reflectionProbe.RenderProbe();
			}
		}
		else if (Input.GetKeyDown(KeyCode.X))
		{
			if (mainLight.intensity < 1.5f)
			{
				mainLight.intensity += lightIntensityChange;
				reflectionProbe.RenderProbe();
			}
		}

		// Start / Stop itweens
		if (Input.GetKeyDown(KeyCode.R))
		{
			iTween[] allTweens = GameObject.FindObjectsOfType<iTween>();
			foreach (iTween currentTween in allTweens)
			{
				// Each tween's flag is flipped on its own, so running tweens pause and paused
				// tweens resume.
				currentTween.isRunning = !currentTween.isRunning;
			}
		}

		// Switch Previews
		if (Input.GetKeyDown(KeyCode.Space))
		{
			// The lists are compared by reference, and the index resets to 0 on each switch.
			if (currentPreviews == previews)
			{
				currentPreviews = previewsDLC;
			}
			else if (currentPreviews == previewsDLC)
			{
				currentPreviews = previews;
			}

			currentPreview = 0;
			HideAll();
			currentPreviews[0].gameObject.SetActive(true);

			ChangePreview();
		}

		if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			ChangePreview(false);
		}
		else if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			ChangePreview(true);
		}

		// Back to main menu
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			LoadingManager.LoadScene("MainMenu");
		}
	}

	public void ChangeSkybox(bool next)
	{
		// Wraps in both directions: with 3 skyboxes, going back from 0 gives 2, and going forward
		// from 2 gives 0.
		currentSkybox += (next) ? 1 : -1;
		if (currentSkybox < 0)
		{
			currentSkybox = skyboxes.Count - 1;
		}
		if (currentSkybox >= skyboxes.Count)
		{
			currentSkybox = 0;
		}

		ChangeSkybox();
	}
	public void ChangeSkybox()
	{
		// change skybox
		RenderSettings.skybox = skyboxes[currentSkybox];

		// render the new reflection
		reflectionProbe.RenderProbe();
	}

	public void ChangePreview(bool next)
	{
		currentPreview += (next) ? 1 : -1;
		if (currentPreview < 0)
		{
			currentPreview = currentPreviews.Count - 1;
		}
		if (currentPreview >= currentPreviews.Count)
		{
			currentPreview = 0;
		}

		// Only the selected entry of the current list is shown; the other list stays as HideAll
		// left it.
		for (int i = 0; i < currentPreviews.Count; i++)
		{
			currentPreviews[i].gameObject.SetActive(i == currentPreview);
		}

		ChangePreview();
	}
	public void ChangePreview()
	{
		// If no cameraPosition is assigned, the camera stays where it was.
		if (currentPreviews[currentPreview].cameraPosition)
		{
			camera.transform.position = currentPreviews[currentPreview].cameraPosition.position;
			camera.transform.rotation = currentPreviews[currentPreview].cameraPosition.rotation;
		}
	}

	public void HideAll()
	{
		// Deactivates the previews in both lists, whichever list is current.
		for (int i = 0; i < previews.Count; i++)
		{
			previews[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < previewsDLC.Count; i++)
		{
			previewsDLC[i].gameObject.SetActive(false);
		}
	}

	public void ToggleGUI()
	{
		equipmentGui.SetActive(!equipmentGui.activeSelf);
	}


}
