/*
 * Loads a saved custom fishery into game mode and applies its stored settings to the scene.
 * Initialize registers a load delegate that receives up to two byte arrays. The first is the
 * level, which is rebuilt with the terrain texture config, shifted by FixWaterLevel and passed to
 * DisableLevelEditing. The second is metadata, which LoadMetaData reads into the public fields and
 * uses to set up ice, sky and water. LateInitialize then hands the game controller's water to
 * waterSettings and refreshes it.
 */
using System;
using UnityEngine;
using LE_LevelEditor.Core;
using LE_LevelEditor.Logic.GameGUI;
using UltimateWater;
using BitStrap;
using UnityEngine.SceneManagement;
using LE_LevelEditor.Extensions;
using KGFUtils;

public class FisheryEditor_Game : MonoBehaviour
{
    [ReadOnly]
    public int fisheryId = -1;

    [Space(10)]
    [SerializeField]
    private int TERRAIN_LAYER = 8;

    public SkySettings skySettings;
    public SkySettings skySettingsIce;

    public WaterSettings waterSettings;

    public AudioListener fakeAudioListener;
    /// <summary>
    /// Cleared at the end of the load callback, whether or not level data was found.
    /// </summary>
    public bool m_isLoading = true;

    [SerializeField]
    private LE_TerrainTextureConfig TERRAIN_TEXTURE_CONFIG;
    [SerializeField]
    private GameObject PLAYER;

    private bool m_goBackToEditor;
    private int m_counter;

    [HideInInspector]
    public string fisherynameMetaData = string.Empty;

    [HideInInspector]
    public int temperatureMetaData = 0;

    [HideInInspector]
    public int pressureMetaData = 0;

    [HideInInspector]
    public bool isIceFishingMetaData = false;

    private void Start()
    {
    }

    /// <summary>
    /// Init on FisheryEditor_LoadSave runs before the delegate is registered. Inside the callback
    /// the level is processed before the metadata, so the water shift happens before any ice or sky
    /// setup.
    /// </summary>
    public void Initialize()
    {
        Debug.Log("Editor Level Load - Start");
        FisheryEditor_LoadSave.Init();

        LE_ExtensionInterface.Load.Delegate(this, (p_levelData) =>
        {
            // Only the first array is the level. An empty or missing one just logs an error, and
            // loading still continues to the metadata.
            if (p_levelData != null && p_levelData.Length > 0 && p_levelData[0] != null)
            {
                LE_SaveLoadData saveLoadData = LE_SaveLoad.LoadLevelDataFromByteArray(
                p_levelData[0],
                TERRAIN_LAYER,
                TERRAIN_TEXTURE_CONFIG.TERRAIN_TEXTURES, //TEXTURES
                TERRAIN_TEXTURE_CONFIG.TERRAIN_NORMALS, //NORMALS
                TERRAIN_TEXTURE_CONFIG.TERRAIN_TEXTURE_SIZES, //SIZES
                TERRAIN_TEXTURE_CONFIG.TERRAIN_TEXTURE_OFFSETS//OFFSETS
                );

                FixWaterLevel(saveLoadData);
                LE_SaveLoad.DisableLevelEditing(saveLoadData);
            }
            else
            {
                Debug.LogError("ExampleGame_Game: No saved level found!");
            }

            if (p_levelData != null && p_levelData.Length > 1 && p_levelData[1] != null)
            {
                LoadMetaData(p_levelData[1]);
            }

            m_isLoading = false;
            Debug.Log("Editor Level Load - Finish");
        }, true);

    }

    /// <summary>
    /// Each key falls back to a default when missing; for example, no AverageTemperature gives 22
    /// and no AveragePressure gives 1000. Numeric values that are present go through int.Parse,
    /// which throws on text that is not an integer. IsIceFishing is true only for the exact string
    /// "1".
    /// </summary>
    public void LoadMetaData(byte[] data)
    {
        LE_SaveLoad.LevelMetaData saveLoadData = LE_SaveLoad.LoadLevelMetaFromByteArray(data);

        fisherynameMetaData = saveLoadData.MetaData.ContainsKey("FisheryName") ? saveLoadData.MetaData["FisheryName"]: "Fishery Name";
        temperatureMetaData = saveLoadData.MetaData.ContainsKey("AverageTemperature") ? int.Parse(saveLoadData.MetaData["AverageTemperature"]) : 22;
        pressureMetaData = saveLoadData.MetaData.ContainsKey("AveragePressure") ? int.Parse(saveLoadData.MetaData["AveragePressure"]) : 1000;
        isIceFishingMetaData = saveLoadData.MetaData.ContainsKey("IsIceFishing") ? saveLoadData.MetaData["IsIceFishing"] == "1" : false;
        fisheryId = saveLoadData.MetaData.ContainsKey("FisheryId") ? int.Parse(saveLoadData.MetaData["FisheryId"]) : -1;

        Debug.Log("MetaDataLoad FisheryId: "+fisheryId);

        // The presence of an ICE_EDITOR tagged object, not isIceFishingMetaData, switches the
        // level into ice mode. The game controller receives the ice top and bottom. The top is
        // placed at the editor object's world height, and the editor object itself is dropped to
        // local height 0. Every BoatSimulator and the TestObjects/Cube object are then disabled.
        GameObject iceEditorTopGameObject = MultiTags.FindWithMultiTag("ICE_EDITOR");
        if (iceEditorTopGameObject)
        {
            IceEditor iceEditor = iceEditorTopGameObject.GetComponent<IceEditor>();
            GameController.Instance.iceLevel = true;
            GameController.Instance.iceTop = iceEditor.iceTop;
            GameController.Instance.iceBottom = iceEditor.iceBottom;
            iceEditor.iceTop.transform.localPosition = new Vector3(0, iceEditor.transform.position.y, 0);
            iceEditor.transform.localPosition = new Vector3(iceEditor.transform.localPosition.x, 0, iceEditor.transform.localPosition.z);

            BoatSimulator[] simulator = FindObjectsOfType<BoatSimulator>();
            foreach (var item in simulator)
            {
                item.gameObject.SetActive(false);
            }

            GameObject fallbackWater = GameObject.Find("TestObjects/Cube");
            if (fallbackWater)
            {
                fallbackWater.SetActive(false);
            }
        }

        // Sky values are read through FisheryEditor.LoadFloatMetaData with the given defaults and
        // are applied to both the normal and the ice sky, so both hold the same values.
        float altitude = FisheryEditor.LoadFloatMetaData(saveLoadData, "SkySettingsAltitude", 0.05f);
        float colorR = FisheryEditor.LoadFloatMetaData(saveLoadData, "SkySettingsColorR", 650);
        float colorG = FisheryEditor.LoadFloatMetaData(saveLoadData, "SkySettingsColorG", 570);
        float colorB = FisheryEditor.LoadFloatMetaData(saveLoadData, "SkySettingsColorB", 475);

        skySettings.UpdateSkyGame(altitude, colorR, colorG, colorB);
        skySettingsIce.UpdateSkyGame(altitude, colorR, colorG, colorB);

        Color waterCol = Color.white;
        waterCol.r = FisheryEditor.LoadFloatMetaData(saveLoadData, "WaterDiffuseColorR", 0.907f);
        waterCol.g = FisheryEditor.LoadFloatMetaData(saveLoadData, "WaterDiffuseColorG", 0.944f);
        waterCol.b = FisheryEditor.LoadFloatMetaData(saveLoadData, "WaterDiffuseColorB", 0.963f);
        waterSettings.SetColorDiffuse(waterCol);

        Color colorAbsorption = Color.white;
        colorAbsorption.r = FisheryEditor.LoadFloatMetaData(saveLoadData, "WaterTransColorR", 0.490f);
        colorAbsorption.g = FisheryEditor.LoadFloatMetaData(saveLoadData, "WaterTransColorG", 0.694f);
        colorAbsorption.b = FisheryEditor.LoadFloatMetaData(saveLoadData, "WaterTransColorB", 0.725f);
        waterSettings.SetColorAbsorption(colorAbsorption, true);

        // Each underwater absorption channel defaults to waterSettings' own
        // startAbsorptionColorUnderwater, so a missing key keeps that starting value.
        Color colorAbsorptionUnderwater = Color.white;
        colorAbsorptionUnderwater.r = FisheryEditor.LoadFloatMetaData(saveLoadData, "WaterTransColorUnderwaterR", waterSettings.startAbsorptionColorUnderwater.r);
        colorAbsorptionUnderwater.g = FisheryEditor.LoadFloatMetaData(saveLoadData, "WaterTransColorUnderwaterG", waterSettings.startAbsorptionColorUnderwater.g);
        colorAbsorptionUnderwater.b = FisheryEditor.LoadFloatMetaData(saveLoadData, "WaterTransColorUnderwaterB", waterSettings.startAbsorptionColorUnderwater.b);
        waterSettings.SetColorAbsorptionUnderwater(colorAbsorptionUnderwater, true);

        float waterDirectionality = FisheryEditor.LoadFloatMetaData(saveLoadData, "WaterDirectionality", 0.35f);
        waterSettings.SetDirectionality(waterDirectionality);

        waterSettings.SetDirection(FisheryEditor.LoadFloatMetaData(saveLoadData, "WaterDirection", 0));
    }

    /// <summary>
    /// Must run once GameController.Instance.water exists. It binds that water to waterSettings
    /// before UpdateWater applies the settings.
    /// </summary>
    public void LateInitialize()
    {
        waterSettings.water = GameController.Instance.water;
        waterSettings.UpdateWater();
    }

    /// <summary>
    /// Lowers the terrain and each instantiated level object by the height of the scene's Water.
    /// For example, with water at y = 12, a rock at y = 15 ends at y = 3. Objects whose Result is
    /// not INSTANCE are skipped, and the scene must contain a Water object.
    /// </summary>
    public void FixWaterLevel(LE_SaveLoadData p_loadedLevel)
    {
        Water waterObj = FindObjectOfType<Water>();
        float waterLevel = waterObj.transform.position.y;

        if (p_loadedLevel.TerrainObject)
        {
            p_loadedLevel.TerrainObject.transform.position += new Vector3(0, -waterLevel, 0);
        }

        for (int i = 0; i < p_loadedLevel.LevelObjects.Length; i++)
        {
            LE_SaveLoadData.ObjectData obj = p_loadedLevel.LevelObjects[i];
            if (obj.Result == LE_SaveLoadData.ObjectData.EResult.INSTANCE)
            {
                obj.Instance.transform.position += new Vector3(0, -waterLevel, 0);
            }
        }
    }
}
