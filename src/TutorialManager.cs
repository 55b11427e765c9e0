/*
 * Persistent singleton that owns the TutorialPanels under it, keeps at most one of them current,
 * closes the visible one on common confirm or cancel inputs, and saves each panel's shown flag per
 * profile. A panel sets itself as currentTutorial when shown and clears that field when hidden, so
 * ShowTutorial opens nothing while one is set. Chained panels open one after another through
 * nextTutorial. Save and Load key the shown flags by index in tutorialPanels, so the child order
 * decides which saved flag each panel gets.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using BitStrap;

public class TutorialManager : MonoBehaviour
{
    public enum TutorialsId
    {
        NONE = 0,
        PROFILE_01 = 1,
        START_01 = 2,
        START_02 = 3,
        ENTER_FISHERY_01 = 4,
        SIMPLE_INPUT_01 = 5,
        THROW_NEAR_01 = 6,
        REEL_01 = 7,
        THROW_FAR_01 = 8,
        STRIKE_01 = 9,
        FIGHT_01 = 10,
        PULL_FISH_01 = 11,
        METHODS_01 = 12,
        WATCH_FISH_01 = 13,
        BOILIE_01 = 14,
        DRILL_01 = 15,
        BOAT_01 = 16,
        BEER_FOOD_01 = 17,
        EQUIPMENT_01 = 18,
        FISHERY_01 = 19,
        SKILLS_01 = 20,
        FIGHT_02 = 21,
        FIGHT_03 = 22,
        FISHING_NET = 23,
        FLOAT_PARAMS_01 = 24,
        ICE_FISHING_01 = 25,
		HOOKS_01 = 26,
		FISHING_NET_START = 27,
		FLY_FISHING_01 = 28,
		FLY_FISHING_02 = 29,
		TROLLING_01 = 30,
		TROLLING_02 = 31,
        VR_NOT_INITIALIZED = 32,
        VR_OPTIONS = 33,
		VR_START = 34,
    }

	public bool showAlways;
    public bool isActive = true;
	public float skipDelay = 2f;
	public GameObject inputBlock;
	public Transform buildInfoParent;
    [ReadOnly]
    public float prevTimeScale = 1f;
	[ReadOnly]
	public bool wasJustClosed;
	[ReadOnly]
	public bool showGameFinish;
	
	private TutorialManager() { }

	private static TutorialManager instance = null;
	public static TutorialManager Instance {
		get {
			return instance;
		}
	}

	[ReadOnly]
	public TutorialPanel currentTutorial;
	[ReadOnly]
	public TutorialPanel throwNearTutorial;
	[ReadOnly]
	public TutorialPanel throwFlyTutorial;

	[Header("Help Params")]
	public bool helpBlockFarThrow;
	public bool helpBlockNearThrow;
	public bool helpDontCatchAnything;
	public bool helpCatchAnything;

	public List<TutorialPanel> tutorialPanels;

	void Awake()
	{
		// The first instance survives scene loads and any later copy is destroyed at once, so
		// Initialize runs a single time.
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			Initialize();
		}
		else
			DestroyImmediate(gameObject);
	}

    void Initialize()
    {
        GatherTutorials();
        HideAllTutorial();
        inputBlock.SetActive(false);
		// Cached for direct access. FindTutorial logs an error and returns null if either panel is
		// missing.
		throwNearTutorial = FindTutorial(TutorialsId.THROW_NEAR_01);
		throwFlyTutorial = FindTutorial(TutorialsId.FLY_FISHING_01);
    }
    
	void Update()
	{
		if (wasJustClosed)
			wasJustClosed = false;
		
		// Any of these releases or presses closes the visible tutorial, subject to the skip-button
		// and skip-delay checks below.
		if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.KeypadEnter) || 
			Input.GetKeyUp(KeyCode.Mouse0) || Input.GetKeyUp(KeyCode.Mouse1) || 
			Input.GetKeyUp(KeyCode.Escape) ||
			UtilitiesInput.GetButtonDown("TUTORIAL_HIDE") ||
			UtilitiesInput.GetButtonDown("UISubmit") ||
			UtilitiesInput.GetButtonDown("UICancel") ||
			(OVRInput.GetUp(OVRInput.Button.PrimaryIndexTrigger, OVRInput.Controller.Touch)) ||
			(OVRInput.GetUp(OVRInput.Button.SecondaryIndexTrigger, OVRInput.Controller.Touch)))
		{
			if (GetCurrentTutorial() && GetCurrentTutorial().IsVisible())
			{
				TutorialPanel tut = GetCurrentTutorial();
				// A click made while the pointer is over the skip button is left alone here.
				if (Input.GetKeyDown(KeyCode.Mouse0) || VRManager.IsVROn())
				{
					if (tut.skipButton.isMouseOver)
						return;
				}
				// canBeSkipped turns true once the panel's skipDelay countdown runs out, and
				// Escape bypasses that wait.
				if (tut.canBeSkipped || Input.GetKeyDown(KeyCode.Escape))
				{
					tut.HideTutorial();
					wasJustClosed = true;
				}
			}
		}


	}

	#region manage tutorial

	public void GatherTutorials()
	{
		tutorialPanels = new List<TutorialPanel>(GetComponentsInChildren<TutorialPanel>(true));
	}

	public TutorialPanel FindTutorial(TutorialsId id)
	{
		foreach (TutorialPanel tut in tutorialPanels)
		{
			if (tut.tutorialId == id)
				return tut;
		}
		Debug.LogError("Tutorial not found: " + id);

		return null;
	}

	[Button]
	public void ShowTestTutorial()
	{
		ShowTutorial(TutorialsId.START_01);
	}

	public void ShowTutorial(TutorialsId tutorialId, float delay = 0f)
	{
		// Nothing opens while tutorials are switched off or another tutorial is current.
		if (!isActive || GetCurrentTutorial())	//show only one
			return;
		
		TutorialPanel tutorial = FindTutorial(tutorialId);
		// VR_NOT_INITIALIZED can always reappear, because its shown flag is cleared every time it
		// is requested.
		if (tutorial && tutorialId == TutorialsId.VR_NOT_INITIALIZED)
			tutorial.wasShown = false;

		if (tutorial) {
			// A panel is shown if it has not been seen yet, if showAlways is set, or if it is a
			// follow-up panel in a chain.
			if (tutorial.wasShown == false || 
				Instance.showAlways ||
				tutorial.prevTutorial != TutorialsId.NONE) {

				// While the game is paused (timeScale 0), menu tutorials ignore the delay and open
				// at once.
				if (tutorial.isMenuTutorial && Time.timeScale == 0f)
					delay = 0f;

				if (delay == 0f)
					tutorial.ShowTutorial();
				else
				{
					LeanTween.delayedCall(delay, () => {
						tutorial.ShowTutorial();
					});
				}
			}	
		}
	}

	public void HideTutorial(TutorialsId tutorialId)
	{
		TutorialPanel tutorial = FindTutorial(tutorialId);
		// Assumes the id exists, because FindTutorial returns null for an unknown id.
		tutorial.HideTutorial();
	}

	public void HideAllTutorial()
	{
		foreach (TutorialPanel tut in tutorialPanels)
		{
			// A forced hide only deactivates the panel. It plays no sound, leaves currentTutorial
			// and the time scale as they are, and saves nothing.
			tut.HideTutorialForce();
		}

		inputBlock.SetActive(false);
	}

	public bool WasTutorialShown(TutorialsId tutorialId)
	{
		TutorialPanel tutorial = FindTutorial(tutorialId);
		if (tutorial)
			return tutorial.wasShown;
		
		return false;
	}

	public TutorialPanel GetCurrentTutorial()
	{
		return currentTutorial;
	}
	#endregion

	/// <summary>
	/// Clears the help flag tied to a tutorial id. THROW_FAR_01, STRIKE_01 and WATCH_FISH_01 each
	/// clear one flag, and other ids change nothing.
	/// </summary>
	public void UpdateHelpParams(TutorialsId tutorialId, bool show)
	{
		if (tutorialId == TutorialsId.ENTER_FISHERY_01)
		{
			
		}
		else
		if (tutorialId == TutorialsId.THROW_NEAR_01)
		{
			
		}
		else
		if (tutorialId == TutorialsId.THROW_FAR_01)
		{
			helpDontCatchAnything = false;
		}
		else
		if (tutorialId == TutorialsId.STRIKE_01)
		{
			helpBlockNearThrow = false;
		}
		else
		if (tutorialId == TutorialsId.WATCH_FISH_01)
		{
			helpCatchAnything = false;
		}
	}

	#region Reset, save, load
	public void ResetAllTutorials()
	{
		foreach (TutorialPanel panel in tutorialPanels)
		{
			panel.ResetTutorial();

			helpDontCatchAnything = false;
			helpCatchAnything = false;
		}
	}

	public void ResetHelpParams()
	{
		helpBlockFarThrow = false;
		helpBlockNearThrow = false;
		helpDontCatchAnything = false;
		helpCatchAnything = false;
	}

	public void SkipAllTutorials()
	{
		foreach (TutorialPanel panel in tutorialPanels)
		{
			panel.wasShown = true;
		}
		Instance.Save();
	}

	public void SetIsActive(bool active)
	{
		isActive = active;
		Save();
	}

	public void Save()
	{
        if (GlobalSettings.Instance == null)
            return;

        string prefix = GlobalSettings.Instance.saveManager.GetCurrentProfilePrefix();
        // The keys are tutorialsActive plus tutorial_shown_0, tutorial_shown_1 and so on, one key
        // per panel index.
        using (ES2Writer writer = ES2Writer.Create(prefix))
		{
			writer.Write(isActive, "tutorialsActive");
			for (int i = 0; i < tutorialPanels.Count; ++i)
			{
                writer.Write(tutorialPanels[i].wasShown, "tutorial_shown_" + i);
			}
			writer.Save();
            Debug.Log("Save TutorialManager");
		}
	}

	public void Load()
	{
		//arcade case
		if (GlobalSettings.Instance.currentPlatform == GlobalSettings.Platform.ARCADE)
		{
			ResetAllTutorials();
			isActive = true;
			return;
		}

        string prefix = GlobalSettings.Instance.saveManager.GetCurrentProfilePrefix();
        using (ES2Reader reader = ES2Reader.Create(prefix))
		{
			isActive = SaveManager.Read(reader, "tutorialsActive", true);
			for (int i = 0; i < tutorialPanels.Count; ++i)
			{
				tutorialPanels[i].wasShown = SaveManager.Read(reader, "tutorial_shown_" + i, false);
			}
		}

		// Help flags are not persisted, so they start cleared after every load.
		ResetHelpParams();
	}

	[Button]
	public void Reset()
	{
		ResetAllTutorials();
		isActive = true;
		Save();
	}
	#endregion
}
