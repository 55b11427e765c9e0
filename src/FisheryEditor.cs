/*
 * Runs the fishing-venue editor scene on top of the runtime level editor and keeps a venue's sky,
 * water and venue settings in step with the level's saved metadata. Awake registers the singleton
 * and stores the multiplayer flags, Start subscribes to editor events, and OnDestroy removes the
 * same handlers. Loading goes through LateLoad, which hands the two byte arrays (level, then
 * metadata) to the editor, calls LoadMetaData, and then runs Initialize so a spawn point and water
 * always exist. OnCollectMetaDataBeforeSave writes the same string keys that LoadMetaData reads,
 * so a key renamed on one side must be renamed on the other. Play is only offered once a save is
 * newer than the editor's last change frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LE_LevelEditor.UI;
using LE_LevelEditor.Core;
using LE_LevelEditor.Core.Placeable;
using LE_LevelEditor.Extensions;
using LapinerTools.uMyGUI;
using LE_LevelEditor.Events;
using LE_LevelEditor.Example;
using LE_LevelEditor;
using LE_LevelEditor.Extensions.Basic;
using LE_LevelEditor.Extensions.TransLib;
using PygmyMonkey.AdvancedBuilder;
using UltimateWater;
using KGFUtils;

public class FisheryEditor : MonoBehaviour
{
	/// <summary>
	/// Awake only assigns this when it is still null, so a second editor in the scene never
	/// replaces the first.
	/// </summary>
	private static FisheryEditor instance = null;
	public static FisheryEditor Instance { get { return instance; } }

	public Shader selectionShader;

	/// <summary>
	/// Recomputed every LateUpdate by CheckAllowInput, so values set elsewhere last at most one
	/// frame.
	/// </summary>
	[BitStrap.ReadOnly]
	public bool allowKeyboardInput = true;

	/// <summary>
	/// Frame number of the latest save, compared with the editor's LastChangeFrame in
	/// OnPlayButtonClick; play is allowed only while this is strictly greater.
	/// </summary>
	private int m_lastSaveFrame = -100;
	/// <summary>
	/// An empty name disables the save button in Update; OnSaveQuick also builds its file names
	/// from it.
	/// </summary>
	public string CURRENT_LEVEL_FILE_NAME = string.Empty;
	public string CURRENT_LEVEL_FILE_PATH = string.Empty;
	/// <summary>
	/// -1 means the venue has no id yet; LoadMetaData sets it from the saved metadata, and the
	/// first save assigns a random one.
	/// </summary>
	public int fisheryId = -1;

	[HideInInspector]
	public GameObject objectsOrigin;

	public Camera editorCamera;

	private const string POPUP_LOADING = "loading";
	private const string POPUP_TEXT = "text";

	[Header("Objects")]
	public LE_Object spawnPointPrefab;
	public Transform spawnPointTransform;
	
	public LE_Object waterPrefab;
	public Transform waterTransform;

	public LE_Object startStandPrefab;
	public Transform startStandTransform;

	[BitStrap.ReadOnly]
	public LE_Object spawnPointObject;
	[BitStrap.ReadOnly]
	public LE_Object waterObject;
	[BitStrap.ReadOnly]
	public LE_Object startStandObject;

    public GameObject fakeDragCollisionObject;

	/// <summary>
	/// Static, so the value survives the scene reload between game and editor. Awake and Start read
	/// it, and Start clears it after use.
	/// </summary>
	[NonSerialized]
	public static bool m_isComingBackFromGame = false;

	[Header("UI")]
	public Button saveButton;
	public Text fisheryNameText;
	public Text fisheryVersionText;
	public FisheryEditorParams fisheryEditorParams;
	public SkySettings skySettings;
	public WaterSettings waterSettings;
	public GameObject helpWindow;
	public FisheryEditorFishDropdown fishDropdown;
	public GameObject objectEditButtons;

	/// <summary>
	/// LevelsManager multiplayer settings
	/// </summary>
	public static bool isMultiplayerLM, multiAnyLanguageLM, multiPrivateRoomLM;

	[Header("Logic")]
	/// <summary>
	/// Reference to the level editor main class.
	/// </summary>
	public LE_LevelEditorMain le_LevelEditorMain;

	/// <summary>
	/// Reference to the gui interface.
	/// </summary>
	public LE_GUIInterface_uGUIimpl le_GUIInterface_uGUIimpl;

	public uMyGUI_TabBox rightNavBg;

	public InputField fisheryNameIF;
	public GameObject popupTextRoot;

	private FisheryEditor()
	{
	}

	void Awake ()
	{
		// Later instances still run the rest of Awake but do not become Instance.
		if (instance == null) {
			instance = this;
		}

		AudioController.PauseMusic(1f);
		if (RadioManager.Instance) RadioManager.Instance.Stop();

		objectsOrigin = MultiTags.FindWithMultiTag("OBJECTS_ORIGIN");

		// The persistent menu manager is only deactivated, not destroyed, so it still exists when
		// the main menu scene loads again.
		if (MenuManager.Instance && MenuManager.Instance.dontDestroyOnLoad)
			MenuManager.Instance.gameObject.SetActive(false);

        // Skipped when returning from the game, so the flags kept from the first entry into the
        // editor are the ones OnExitBtn writes back.
        if (GlobalSettings.Instance && m_isComingBackFromGame ==false)
        {
            isMultiplayerLM = GlobalSettings.Instance.levelsManager.isMultiplayer;
            multiAnyLanguageLM = GlobalSettings.Instance.levelsManager.multiAnyLanguage;
            multiPrivateRoomLM = GlobalSettings.Instance.levelsManager.multiPrivateRoom;
        }
	}

	/// <summary>
	/// Coroutine that resets the side windows and makes sure the level has a spawn point and water
	/// before selecting the spawn point. Each missing object is placed through a placement command
	/// and then looked up again by component type. A new spawn point also places the start stand,
	/// but an existing one does not.
	/// </summary>
	public IEnumerator Initialize ()
	{
		ShowSkySettings(false);
		ShowWaterSettings(false);
		ShowFisheryParams(false);
		ShowFishSpeciesWindow(null);

		var spawnPoint = FindObjectOfType<SpawnPoint>();
		if(spawnPoint)
		{
			spawnPointObject = spawnPoint.GetComponent<LE_Object>();
		}
		else
		{
			var cmd1 = new LE_LevelEditor.Commands.LE_CmdPlaceObject(le_LevelEditorMain.m_GUI3dObject, spawnPointPrefab, spawnPointTransform, "SpawnPoint");
			cmd1.Execute();

            var cmd2 = new LE_LevelEditor.Commands.LE_CmdPlaceObject(le_LevelEditorMain.m_GUI3dObject, startStandPrefab, startStandTransform, "TestObjects/Cube");
            cmd2.Execute();

			spawnPointObject = FindObjectOfType<SpawnPoint>().GetComponent<LE_Object>();
		}


		var water = FindObjectOfType<Water>() as Water;
		if(water)
		{
			waterObject = water.GetComponent<LE_Object>();
		}
		else
		{
			var cmd = new LE_LevelEditor.Commands.LE_CmdPlaceObject(le_LevelEditorMain.m_GUI3dObject, waterPrefab, waterTransform, "Water/WaterEditor");
			cmd.Execute();

			waterObject = FindObjectOfType<Water>().GetComponent<LE_Object>();
		}

		le_LevelEditorMain.OnEditModeBtn(LE_EEditMode.OBJECT);

		// The spawn point is selected and focused only when selection succeeded, the same pattern
		// as SelectObject.
		if (spawnPointObject)
		{
			le_LevelEditorMain.m_GUI3dObject.SelectObject(spawnPointObject);

			if (le_LevelEditorMain.m_GUI3dObject.SelectedObject != null)
			{
				le_LevelEditorMain.m_GUI3dObject.Focus();
			}
		}

		// Waits one frame before the water component is handed to waterSettings and the settings
		// are applied.
		yield return null;

		waterSettings.water = waterObject.GetComponent<Water>();
		waterSettings.UpdateWater();
	}
	
	void Start()
	{
        // Replaces any reference set in the inspector with the editor's singleton.
        le_LevelEditorMain = LE_LevelEditorMain.Instance;

		ExampleGame_LoadSave.Init();

		// On return from the game scene, the level is reloaded through the Load delegate. If the
		// editor is not ready yet, the load is queued with ExecuteWhenReady, so LateLoad only runs
		// on a ready editor either way.
		if (m_isComingBackFromGame)
		{
			LE_LevelEditor.Extensions.LE_ExtensionInterface.Load.Delegate(this, (p_levelData) =>
			{
				if (LE_LevelEditorMain.Instance.IsReady)
				{
					StartCoroutine(LateLoad(LE_LevelEditorMain.Instance.GetLoadEvent(), p_levelData));
				}
				else
				{
					LE_LevelEditorMain.Instance.ExecuteWhenReady(() =>
					{
						StartCoroutine(LateLoad(LE_LevelEditorMain.Instance.GetLoadEvent(), p_levelData));
					});
				}
			}, true);
		}
		// Cleared here, so a later reload of this scene, such as from OnNewBtn, starts without
		// reloading the level.
		m_isComingBackFromGame = false;

		// Each handler added here is removed in OnDestroy; the two lists must stay matched.
		LE_EventInterface.OnSave += OnSave;
		LE_EventInterface.OnLoad += OnLoad;
		LE_EventInterface.OnCollectMetaDataBeforeSave += OnCollectMetaDataBeforeSave;
		LE_EventInterface.OnObjectPlaced += OnObjectPlaced;
		LE_EventInterface.OnObjectSelectedInScene += OnObjectSelectedInScene;
		LE_EventInterface.OnTerrainCreated += OnTerrainCreated;

        // Without GlobalSettings, the underwater effect defaults to on.
        if (GlobalSettings.Instance)
        {
            waterSettings.underwaterEffectToggle.isOn = GlobalSettings.Instance.playerSettings.editorUnderwaterEffect;
        }
        else
        {
            waterSettings.underwaterEffectToggle.isOn = true;
        }

        waterSettings.UpdateUnderwaterEffect();

        fisheryVersionText.text = "Fishery Editor - Alpha Version";
        if (GlobalSettings.Instance)
        {
            // Appends the bundle version and build number, separated by a colon, to the label.
            fisheryVersionText.text = fisheryVersionText.text + " " + AppParameters.Get.bundleVersion + ":" + AppParameters.Get.buildNumber;
            GlobalSettings.Instance.ShowInfo(false);
        }
	}

	void OnDestroy()
	{
		LE_EventInterface.OnSave -= OnSave;
		LE_EventInterface.OnLoad -= OnLoad;
		LE_EventInterface.OnCollectMetaDataBeforeSave -= OnCollectMetaDataBeforeSave;
		LE_EventInterface.OnObjectPlaced -= OnObjectPlaced;
		LE_EventInterface.OnObjectSelectedInScene -= OnObjectSelectedInScene;
		LE_EventInterface.OnTerrainCreated -= OnTerrainCreated;
		// After removing its own handlers, it also clears every remaining registration on the
		// event interface.
		LE_EventInterface.UnregisterAll();

        if (GlobalSettings.Instance)
        {
            // Shows the info again, undoing the hide done in Start.
            GlobalSettings.Instance.ShowInfo(true);
        }
	}

	// Update is called once per frame
	void Update ()
	{
        // Example: a name of "Lake" with id 12345 shows "Lake (12345)"; with id -1 only "Lake" is
        // shown.
        saveButton.interactable = CURRENT_LEVEL_FILE_NAME != string.Empty;

		fisheryNameText.text = CURRENT_LEVEL_FILE_NAME;
		if (fisheryId != -1)
		{
			fisheryNameText.text += " (" + fisheryId + ")";
		}
	}

	void LateUpdate ()
	{
		// Runs after every Update, so the flag reflects focus and window state for the frame just
		// processed.
		CheckAllowInput();
	}

	private void OnSave(System.Object p_sender, LE_SaveEvent p_args)
	{
		// Recorded before the data is passed to the Save delegate, so play becomes allowed once no
		// later change is made.
		m_lastSaveFrame = Time.frameCount;
		LE_LevelEditor.Extensions.LE_ExtensionInterface.Save.Delegate(this, p_args.SavedLevelData, p_args.SavedLevelMeta, p_args.RemovedDuplicatesCount);
	}

	/// <summary>
	/// Writes straight to the save folder without the Save delegate. Example: a name of "Lake"
	/// gives Lake.txt for the data and Lake.png for the image.
	/// </summary>
	public void OnSaveQuick(System.Object p_sender, LE_SaveEvent p_args)
	{
		m_lastSaveFrame = Time.frameCount;
		string p_saveLevelPath = System.IO.Path.Combine(FisheryEditor_LoadSave.GetSaveFolderPath(), CURRENT_LEVEL_FILE_NAME + ".txt");
		string p_saveImagePath = System.IO.Path.Combine(FisheryEditor_LoadSave.GetSaveFolderPath(), CURRENT_LEVEL_FILE_NAME + ".png");
		LE_FileSelectionHelpers.SaveLevel(p_saveLevelPath, p_saveImagePath, p_args.SavedLevelData, p_args.SavedLevelMeta, p_args.RemovedDuplicatesCount);
	}

	private void OnLoad(System.Object p_sender, LE_LoadEvent p_args)
	{
		LE_LevelEditor.Extensions.LE_ExtensionInterface.Load.Delegate(this, (byte[][] p_levelData) =>
		{
			// The delegate must return exactly two non-null arrays, [0] level data and [1]
			// metadata; anything else shows the "no saved level" popup instead.
			if (p_levelData != null && p_levelData.Length == 2 && p_levelData[0] != null && p_levelData[1] != null)
			{
				StartCoroutine(LateLoad(p_args, p_levelData));
			}
			else
			{
				uMyGUI_PopupManager.Instance.HidePopup(POPUP_LOADING);
				((uMyGUI_PopupText)uMyGUI_PopupManager.Instance.ShowPopup(POPUP_TEXT)).SetText("No saved level found!", "You first need to save a level!\nNo saved level was found!\nIn the webplayer the level must be in the clipboard!").ShowButton("ok");
			}
		}, false);
	}

    //Get the save data
	private IEnumerator LateLoad(LE_LoadEvent p_args, byte[][] p_data)
	{
		// Waits 0.3 seconds of scaled time before the loading popup is hidden and the data is
		// applied.
		yield return new WaitForSeconds(0.3f);

		uMyGUI_PopupManager.Instance.HidePopup(POPUP_LOADING);

		bool loadingFailed = false;

		// Only in the terrain-only scene: a level is rejected unless its terrain preview is 500 by
		// 500 with a heightmap resolution of 257 and it holds no objects.
		if (Application.loadedLevelName == "LE_ExampleEditorTerrainOnly")
		{
			LE_TerrainTextureConfig terrainTextureConfig = FindObjectOfType<LE_ConfigTerrain>().TerrainTextureConfig;
			LE_SaveLoadDataPeek peek = LE_SaveLoad.PeekLevelDataFromByteArray(p_data[0],
				terrainTextureConfig.TERRAIN_TEXTURES, terrainTextureConfig.TERRAIN_NORMALS,
				terrainTextureConfig.TERRAIN_TEXTURE_SIZES, terrainTextureConfig.TERRAIN_TEXTURE_OFFSETS);

			loadingFailed = (peek.TerrainDataPreview == null || peek.TerrainDataPreview.size.x != 500f || peek.TerrainDataPreview.size.z != 500f || peek.TerrainDataPreview.heightmapResolution != 257) || peek.LevelObjectsCount > 0;
			// The preview terrain data is used only for this check and is destroyed right after.
			Destroy(peek.TerrainDataPreview);

			if (loadingFailed)
			{
				((uMyGUI_PopupText)uMyGUI_PopupManager.Instance.ShowPopup(POPUP_TEXT)).SetText("Loading Failed", "It seems that you have a level saved in your clipboard that comes from the full level editor example or from the dungeon game example. However, this is a terrain only editor example that cannot load such levels...").ShowButton("ok");
			}
		}

		if (!loadingFailed)
		{
			// Level data is applied before metadata, and LoadMetaData waits until the end of the
			// frame, after both callbacks have run.
			p_args.LoadLevelDataFromBytesCallback(p_data[0]);
			p_args.LoadLevelMetaFromBytesCallback(p_data[1]);

			yield return new WaitForEndOfFrame();

			LoadMetaData(p_data[1]);

			//Camera look at playerstart
			var player2 = GameObject.Find("Objects/PlayerStartPosition");
			if(player2 != null)
			Camera.main.transform.LookAt(player2.transform.position, Vector3.up);

			//Prevent save message show up after pressing play
			m_lastSaveFrame = Time.frameCount + 1;
		}
		// Runs whether or not loading failed, so spawn point and water are present in both cases.
		StartCoroutine(Initialize());
	}

	private void OnCollectMetaDataBeforeSave(System.Object p_sender, LE_CollectMetaDataEvent p_args)
	{
		// Keys written here are read back by LoadMetaData; IsIceFishing is "1" when any ice-tagged
		// object exists, else "0".
		p_args.LevelMetaData.Add("FisheryName", fisheryEditorParams.GetFisheryName());
		p_args.LevelMetaData.Add("AverageTemperature", fisheryEditorParams.GetAverageTemperature().ToString());
		p_args.LevelMetaData.Add("AveragePressure", fisheryEditorParams.GetAveragePressure().ToString());
		p_args.LevelMetaData.Add("IsIceFishing", GetIceOnLevel() != null ? "1" : "0");

        // A new random id is made only when the venue has none yet, so later saves keep the same id.
        // Range's integer form excludes the maximum, so ids run from 10000 to 999998.
        if (fisheryId == -1)
            fisheryId = UnityEngine.Random.Range(10000, 999999);
        p_args.LevelMetaData.Add("FisheryId", fisheryId.ToString());

        Debug.Log("MetaDataSave FisheryId: " + fisheryId.ToString());

		// Sky altitude is stored with two decimals (F2) and sky colors as whole numbers (F0).
		p_args.LevelMetaData.Add("SkySettingsAltitude", skySettings.GetSetting( SkySettingsSlider.SettingType.ALTITUDE).ToString("F2"));
		p_args.LevelMetaData.Add("SkySettingsColorR", skySettings.GetSetting( SkySettingsSlider.SettingType.COLOR_R).ToString("F0"));
		p_args.LevelMetaData.Add("SkySettingsColorG", skySettings.GetSetting( SkySettingsSlider.SettingType.COLOR_G).ToString("F0"));
		p_args.LevelMetaData.Add("SkySettingsColorB", skySettings.GetSetting( SkySettingsSlider.SettingType.COLOR_B).ToString("F0"));

		// These values use ToString with the current culture, so a comma separator can appear;
		// LoadFloatMetaData retries with both separators to read them back.
		p_args.LevelMetaData.Add("WaterDiffuseColorR", waterSettings.GetColorDiffuse().r.ToString());
		p_args.LevelMetaData.Add("WaterDiffuseColorG", waterSettings.GetColorDiffuse().g.ToString());
		p_args.LevelMetaData.Add("WaterDiffuseColorB", waterSettings.GetColorDiffuse().b.ToString());

		p_args.LevelMetaData.Add("WaterTransColorR", waterSettings.GetColorAbsorption().r.ToString());
		p_args.LevelMetaData.Add("WaterTransColorG", waterSettings.GetColorAbsorption().g.ToString());
		p_args.LevelMetaData.Add("WaterTransColorB", waterSettings.GetColorAbsorption().b.ToString());

		p_args.LevelMetaData.Add("WaterTransColorUnderwaterR", waterSettings.GetColorAbsorptionUnderwater().r.ToString());
		p_args.LevelMetaData.Add("WaterTransColorUnderwaterG", waterSettings.GetColorAbsorptionUnderwater().g.ToString());
		p_args.LevelMetaData.Add("WaterTransColorUnderwaterB", waterSettings.GetColorAbsorptionUnderwater().b.ToString());

		p_args.LevelMetaData.Add("WaterDirectionality", waterSettings.GetDirectionality().ToString());
		p_args.LevelMetaData.Add("WaterDirection", waterSettings.GetDirection().ToString());
	}

    public void LoadMetaData(byte[] data)
    {
        // Every key below is optional: a missing key falls back to a fixed default.
        LE_SaveLoad.LevelMetaData metaData = LE_SaveLoad.LoadLevelMetaFromByteArray(data, false);

        fisheryEditorParams.SetFisheryName((metaData.MetaData.ContainsKey("FisheryName") ? metaData.MetaData["FisheryName"] : "Fishery Name"));
        fisheryEditorParams.SetAverageTemperature((metaData.MetaData.ContainsKey("AverageTemperature") ? int.Parse(metaData.MetaData["AverageTemperature"]) : 22));
        fisheryEditorParams.SetAveragePressure((metaData.MetaData.ContainsKey("AveragePressure") ? int.Parse(metaData.MetaData["AveragePressure"]) : 1000));
        // A missing id resets to -1, so the next save assigns a fresh random id.
        fisheryId = (metaData.MetaData.ContainsKey("FisheryId") ? int.Parse(metaData.MetaData["FisheryId"]) : -1);

        skySettings.SetSetting(SkySettingsSlider.SettingType.ALTITUDE, LoadFloatMetaData(metaData, "SkySettingsAltitude", 0.05f));
        skySettings.SetSetting(SkySettingsSlider.SettingType.COLOR_R, LoadFloatMetaData(metaData, "SkySettingsColorR", 650f));
        skySettings.SetSetting(SkySettingsSlider.SettingType.COLOR_G, LoadFloatMetaData(metaData, "SkySettingsColorG", 570f));
        skySettings.SetSetting(SkySettingsSlider.SettingType.COLOR_B, LoadFloatMetaData(metaData, "SkySettingsColorB", 475f));
        skySettings.UpdateSky();
		
        // Each color starts from white, so only RGB are read and alpha stays 1.
        Color waterD = Color.white;
        waterD.r = LoadFloatMetaData(metaData, "WaterDiffuseColorR", 0.907f);
		waterD.g = LoadFloatMetaData(metaData, "WaterDiffuseColorG", 0.944f);
		waterD.b = LoadFloatMetaData(metaData, "WaterDiffuseColorB", 0.963f);
        waterSettings.SetColorDiffuse(waterD);

        Color waterA = Color.white;
        waterA.r = LoadFloatMetaData(metaData, "WaterTransColorR", 0.490f);
		waterA.g = LoadFloatMetaData(metaData, "WaterTransColorG", 0.694f);
		waterA.b = LoadFloatMetaData(metaData, "WaterTransColorB", 0.725f);
        waterSettings.SetColorAbsorption(waterA, true);

        Color waterU = Color.white;
        // Underwater absorption falls back to waterSettings' start color rather than a constant.
        waterU.r = LoadFloatMetaData(metaData, "WaterTransColorUnderwaterR", waterSettings.startAbsorptionColorUnderwater.r);
        waterU.g = LoadFloatMetaData(metaData, "WaterTransColorUnderwaterG", waterSettings.startAbsorptionColorUnderwater.g);
        waterU.b = LoadFloatMetaData(metaData, "WaterTransColorUnderwaterB", waterSettings.startAbsorptionColorUnderwater.b);
        waterSettings.SetColorAbsorptionUnderwater(waterU, true);

        waterSettings.SetDirectionality(LoadFloatMetaData(metaData, "WaterDirectionality", 0.35f));
        waterSettings.SetDirection(LoadFloatMetaData(metaData, "WaterDirection", 0f));
        waterSettings.UpdateWater();
    }

	/// <summary>
	/// Waits 0.3 seconds of scaled time before loading the game scene.
	/// </summary>
	private IEnumerator LatePlay(string levelName)
	{
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevel(levelName);
	}

	private bool IsLevelPlayable(out string o_errorMessage)
	{
		// Finds the spawn point by object name, not by its SpawnPoint component, so a renamed
		// spawn object fails this check.
		GameObject playerObject = GameObject.Find("SpawnPoint");
		if (playerObject == null)
		{
			o_errorMessage = "You must define the\n<b>player start position</b>\nfor this level!\n1. Go to Objects->GameLogic in the right window.\n2. Drag and drop SpawnPoint into the level.";
			return false;
		}

		o_errorMessage = string.Empty;
		return true;
	}

	private void OnObjectPlaced(System.Object p_sender, LE_ObjectPlacedEvent p_args)
	{
		
	}

	private void OnObjectSelectedInScene(System.Object p_sender, LE_ObjectSelectedEvent p_args)
	{
		
	}

	private void OnTerrainCreated(System.Object p_sender, LE_TerrainCreatedEvent p_args)
	{
		
	}

	public void OnPlayButtonClick()
	{
		// The save-after-change check runs first; the spawn point check is reached only for a
		// saved level.
		if (m_lastSaveFrame > LE_LevelEditorMain.Instance.LastChangeFrame)
		{
			string errorMessage;
			if (IsLevelPlayable(out errorMessage))
			{
				uMyGUI_PopupManager.Instance.ShowPopup(POPUP_LOADING);
				StartCoroutine(LatePlay("FisheryEditor_Game"));
			}
			else
			{
				((uMyGUI_PopupText)uMyGUI_PopupManager.Instance.ShowPopup(POPUP_TEXT)).SetText("Game logic objects missing!", errorMessage).ShowButton("ok");
			}
		}
		else
		{
			((uMyGUI_PopupText)uMyGUI_PopupManager.Instance.ShowPopup(POPUP_TEXT)).SetText(Utilities.GetTranslation("EDITOR/UNSAVED_CHANGES", false), Utilities.GetTranslation("EDITOR/UNSAVED_CHANGES_MSG", false)).ShowButton("ok");
		}
	}

	public void OnDocumentationBtn()
	{
		// Opens the documentation page in the system browser.
		Application.OpenURL("http://www.freebord-game.com/index.php/multiplatform-runtime-level-editor/documentation");
	}

	public void OnFullLevelEditorExampleBtn()
	{
		uMyGUI_PopupManager.Instance.ShowPopup(POPUP_LOADING);
	}

	public void OnDungeonGameExampleBtn()
	{
		uMyGUI_PopupManager.Instance.ShowPopup(POPUP_LOADING);
	}

	public void OnPureTerrainEditorExampleBtn()
	{
		uMyGUI_PopupManager.Instance.ShowPopup(POPUP_LOADING);
	}

	public void OnExitBtn()
	{
        if (GlobalSettings.Instance)
        {
            // Restores the flags stored in Awake before leaving for the main menu.
            GlobalSettings.Instance.levelsManager.isMultiplayer = isMultiplayerLM;
            GlobalSettings.Instance.levelsManager.multiAnyLanguage = multiAnyLanguageLM;
            GlobalSettings.Instance.levelsManager.multiPrivateRoom = multiPrivateRoomLM;
        }

		LoadingManager.LoadScene("MainMenu");
	}

	public void OnNewBtn()
	{
		// Reloads the current scene; since Start has already cleared m_isComingBackFromGame, the
		// new scene starts without the previous level.
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void OnSaveBtn()
	{
		// Saves through the editor's level logic; OnSave then records the save frame.
		le_LevelEditorMain.m_logicLevel.SaveLevel(true);
	}

	public void ChangeMode()
	{
		// Switches to the first tab, edit mode 1 and move mode, and makes the water visible again.
		rightNavBg.SelectTab(0);
		LE_GUIInterface.Instance.OnEditModeBtn(1);
        le_GUIInterface_uGUIimpl.SelectObjectMode(LE_EObjectEditMode.MOVE);
		ShowWater(true);
	}
    
	public void SelectPlayer()
	{
		SelectObject(spawnPointObject);
	}

	public void SelectWater()
	{
		SelectObject(waterObject);
	}

	public void SelectObject(LE_Object le_Object)
	{
		// A null object skips selection, but move mode is still set below.
		if (le_Object)
		{
			le_LevelEditorMain.m_GUI3dObject.SelectObject(le_Object);

			if (le_LevelEditorMain.m_GUI3dObject.SelectedObject != null)
			{
				le_LevelEditorMain.m_GUI3dObject.Focus();
			}
		}
        le_GUIInterface_uGUIimpl.SelectObjectMode(LE_EObjectEditMode.MOVE);
	}

	public void ShowFisheryParams(bool show)
	{
		// HideWindows closes the sky and water windows first, so at most one of them stays open.
		// The fishery params window is not closed by HideWindows.
		HideWindows();
		fisheryEditorParams.gameObject.SetActive(show);
	}

	public void ShowFishSpeciesWindow(LE_Object le_Object)
	{
		// Initialize passes null here when it resets the windows.
		fishDropdown.Show(le_Object);
	}

	public void ShowSkySettings(bool show)
	{
		HideWindows();
		skySettings.gameObject.SetActive(show);
	}

	public void ShowWaterSettings(bool show)
	{
		HideWindows();
		waterSettings.gameObject.SetActive(show);
	}

	public void HideWindows()
	{
		skySettings.gameObject.SetActive(false);
		waterSettings.gameObject.SetActive(false);
	}

	public void ShowWater(bool show)
	{
		// Only the water object's active state changes; waterObject must already be assigned, as
		// Initialize does.
		waterObject.gameObject.SetActive(show);
	}

	public void ShowUnderwaterCamera(bool show)
	{
		editorCamera.GetComponent<UnderwaterIME>().EffectEnabled = show;
	}

	public void ShowObjectEditButtons(bool show)
	{
		objectEditButtons.SetActive(show);
	}

	public void DeleteTerrain()
	{
		le_LevelEditorMain.m_logicTerrain.DestroyOrResetTerrainWithUIUpdate();
	}

	public GameObject GetIceOnLevel(LE_Object placingIce = null)
	{
        // Searches the scene by the ICE_EDITOR multi-tag, and the count is logged on every call,
        // including during each save.
        var iceObjects = MultiTags.FindGameObjectsWithMultiTag("ICE_EDITOR");
        if (iceObjects == null) Debug.Log("ice null");
        else Debug.Log("ice count: " + iceObjects.Length);
        if(iceObjects == null || iceObjects.Length == 0)
        {
            return null;
        }
        // Exactly one ice object is returned as is, and more than one return the first one. None
        // gives null, which is saved as not ice fishing.
        if (iceObjects.Length == 1)
            return iceObjects[0];
        if(iceObjects.Length>1)
            return iceObjects[0];
        return null;
	}

	public void CheckAllowInput()
	{
		// Starts as allowed and is cleared when the name field has focus or when the text popup,
		// help window, fishery params window or a file selection popup is active.
		allowKeyboardInput = true;
		if (fisheryNameIF.isFocused)
		{
			allowKeyboardInput = false;
		}
		else if (popupTextRoot.activeSelf)
		{
			allowKeyboardInput = false;
		}
		else if (helpWindow.activeSelf)
		{
			allowKeyboardInput = false;
		}
		else if (fisheryEditorParams.gameObject.activeSelf)
		{
			allowKeyboardInput = false;
 		}
		else if (le_GUIInterface_uGUIimpl.GetComponentInChildren<LE_PopupFileSelection>(false))
		{
			allowKeyboardInput = false;
		}
	}

    /// <summary>
    /// Reads a float stored as text in metadata. A missing key or unparseable text returns
    /// defaultValue. Parsing uses en-GB with AllowDecimalPoint only, so thousands separators and a
    /// leading minus sign are not accepted.
    /// </summary>
    public static float LoadFloatMetaData(LE_SaveLoad.LevelMetaData meta, string dataName, float defaultValue)
    {

        if (meta.MetaData.ContainsKey(dataName))
        {
            string dateLoaded = meta.MetaData[dataName];
            Debug.Log("loadedData: " + dateLoaded);
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-GB");
            double number = 0;
            if (double.TryParse(dateLoaded, NumberStyles.AllowDecimalPoint, culture, out number))
            {
                return (float)number;
            }
            else
            {
                // Second try with commas turned into points. Example: "0,35" fails the first
                // parse, becomes "0.35" here and returns 0.35.
                dateLoaded = dateLoaded.Replace(',', '.');
                number = 0;
                if (double.TryParse(dateLoaded, NumberStyles.AllowDecimalPoint, culture, out number))
                {
                    return (float)number;
                }
                else
                {
                    // Third try with points turned into commas, after the second try has failed;
                    // if this also fails, defaultValue is returned.
                    dateLoaded = dateLoaded.Replace('.', ',');
                    number = 0;
                    if (double.TryParse(dateLoaded, NumberStyles.AllowDecimalPoint, culture, out number))
                    {
                        return (float)number;
                    }
                    else
                    {
                        Debug.Log("ret default");
                        return defaultValue;
                    }
                }
            }
        }
        else
            return defaultValue;
    }
}
