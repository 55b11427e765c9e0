/*
 * Holds the player's graphics options and pushes them into Unity's QualitySettings, terrain and
 * foliage, the water system, post-processing and a brightness/contrast/gamma camera filter. State
 * lives in public fields. Each Change method stores one value and calls its matching Refresh
 * method. RefreshAll runs every refresh in a fixed order and schedules RefreshWaterSettings after
 * a short unscaled delay. OnSceneChanged must run after a scene loads so that the bird list and
 * water reference exist for later refreshes. Save and Load store the fields per profile through
 * ES2 under string keys; Load and Reset end by calling RefreshAll.
 */
using UnityEngine;
using BitStrap;
using UnityStandardAssets.ImageEffects;
using UnityEngine.PostProcessing;
using UnityEngine.Rendering.PostProcessing;
using Colorful;
public class RenderSettingsMy : MonoBehaviour
{	
	
	/// <summary>
	/// RefreshAntialiasing maps NONE and FXAA to their post-process modes, and any other value
	/// falls through to temporal antialiasing.
	/// </summary>
	public enum Antialiasing
    {
		NONE = 0,
		FXAA = 1,
		TAA = 2,
    }
	
	/// <summary>
	/// The integer value of each member is used directly as an index into qualityDefinitions and
	/// qualityDefinitionsVR. COUNT equals the array length and acts as a sentinel: the Change
	/// methods reject it and ToggleQuality wraps on it.
	/// </summary>
	public enum RenderQuality
    {
		VERY_LOW = 0,
		LOW = 1,
		MEDIUM = 2,
		HIGH = 3,
		VERY_HIGH = 4,
		COUNT = 5,
    }
	
	/// <summary>
	/// Read only by RefreshVRShadows, so these levels take effect only while VR is on.
	/// </summary>
	public enum ShadowsQuality
    {
		NONE = 0,
		LOW = 1,
		MEDIUM = 2,
		HIGH =3,
    }
	
	/// <summary>
	/// RefreshWaterReflection gives NONE, SIMPLE and FULL their own branches; COUNT matches none of
	/// them.
	/// </summary>
	public enum ReflectionQuality
    {
		NONE = 0,
		SIMPLE = 1,
		FULL = 2,
		COUNT = 3,
    }
	
    /// <summary>
    /// One row of tunables per RenderQuality level. Rows are picked by index from
    /// qualityDefinitions, or from qualityDefinitionsVR under VR.
    /// </summary>
    [System.Serializable]
	public class QualityDefinition
	{
        public string name = string.Empty;

		/// <summary>
		/// Passed to QualitySettings.SetQualityLevel, so it must be a valid index into the
		/// project's Unity quality levels.
		/// </summary>
		public int qualityLevel = 4;

		public bool useBirds = true;

        public bool useCameraWaterDrops = true;

        /// <summary>
        /// Used three ways: as the foliage manager's density outside VR, as a zero/non-zero switch
        /// for terrain trees and foliage in VR, and as the 0..1 Lerp factor for terrain detail
        /// distance.
        /// </summary>
        public float grassDensity = 1f;

        public int grassGlobalDistance = 70; // Must be more than 64 to supress Unity billboard issue

        /// <summary>
        /// Scales the non-VR shadow distance in RefreshSettings and also multiplies the VR LOD
        /// bias.
        /// </summary>
        public float shadowsFactor = 1f;

		[Space(10)]
		public int windWavesResolution = 256;

		/// <summary>
		/// Becomes PixelsPerUnit of the player's ripple simulation space.
		/// </summary>
		public int waterRipplesQuality = 32;

        public bool useCaustics = true;

        public float rodBendDelay = 0f;

		[Space(10)]
		public float fishDistanceBehaviorMultiplier = 1f;

		public float fishDistanceAnimationMultiplier = 1f;

		public float fishSpawnersAmount = 1f;
	}
    /// <summary>
    /// Last size requested through ChangeResolution, or read by Load. Initialize sets it to zero,
    /// and Load treats 0 or 1 as no usable size.
    /// </summary>
    public int resolutionWidth;
    public int resolutionHeight;

    //Graphics vars
    public bool useAO;
    [Space(10)]
    public bool useMotionBlur = true;

    public bool useVsync = true;

    /// <summary>
    /// Load replaces any saved value outside 50..100 with 60.
    /// </summary>
    public float fov = 60;

    [Space(10)]
    public Camera cameraFilters;

    //Underwater
    public float underwaterBlur = 0.3f;
    public bool underwaterDistortion = true;

    // Settable Settings

	public float blur = 0.625f;


    [Space(10)]
    public ReflectionQuality reflectionQuality = ReflectionQuality.FULL;
    public bool useWaterRipples = true;

    [Space(10)]
    public float cameraBrightness = 1f;
    public float cameraContrast = 1f;
    public float cameraGamma = 1f;
    /// <summary>
    /// Fetched once in Start from cameraFilters, so cameraFilters must be assigned before Start
    /// runs.
    /// </summary>
    private Colorful.BrightnessContrastGamma brightnessContrastGamma;

    [Space(10)]
	public QualityDefinition[] qualityDefinitions = new QualityDefinition[5];
    public QualityDefinition[] qualityDefinitionsVR = new QualityDefinition[5];

    [Space(10)]
    public RenderQuality currentQuality = RenderQuality.VERY_HIGH;
    public RenderQuality currentWaterQuality = RenderQuality.VERY_HIGH;
    /// <summary>
    /// Values 0, 1 and 2 map to masterTextureLimit 2, 1 and 0. Any other value is stored but leaves
    /// the limit unchanged.
    /// </summary>
    public int currentTextureQuality = 2;
    public ShadowsQuality currentShadowsQuality;
    public Antialiasing currentAntialiasing = Antialiasing.TAA;
    /// <summary>
    /// Captured from the water in OnSceneChanged. It lets SIMPLE and FULL reflections restore the
    /// scene's mask after NONE has set the mask to zero.
    /// </summary>
    LayerMask reflectionMask = 0;

    /// <summary>
    /// Stays null until OnSceneChanged runs; until then RefreshSettings skips the bird toggling.
    /// </summary>
    GameObject[] birdObjects;

    UltimateWater.Water water;


    /// <summary>
    /// Clears the requested resolution and records the window mode through WindowMod;
    /// OnApplicationQuit restores that recorded mode.
    /// </summary>
    public void Initialize()
    {
        resolutionWidth = 0;
        resolutionHeight = 0;
        WindowMod.SaveStartMode();
    }
    public RenderSettingsMy()
    {
       
    }
    private void OnApplicationQuit()
    {
        WindowMod.LoadStartMode();
    }
   
    /// <summary>
    /// A reported width or height of 0 or 1 is treated as no valid window, so the game switches to
    /// fullscreen at the desktop resolution. After that, render quality, then water quality, then
    /// RefreshAll are applied.
    /// </summary>
    void Start()
    {
        if (Screen.width == 0 || Screen.height == 0 || Screen.width == 1 || Screen.height == 1)
        {
            ChangeResolution(UnityEngine.Screen.currentResolution.width, UnityEngine.Screen.currentResolution.height, true);
        }
		Debug.Log("Screen prefs resolution: " + Screen.width + " " + Screen.height);
		Debug.Log("Screen.currentResolution: " + Screen.currentResolution.width + " " + Screen.currentResolution.height);

        brightnessContrastGamma = cameraFilters.GetComponent<Colorful.BrightnessContrastGamma>();



        CheckSystemSpecification();
        ChangeRenderQuality(currentQuality);
        ChangeWaterQuality(currentWaterQuality);
        RefreshAll();
    }

	/// <summary>
	/// With the cheats flag on, F4 flips the filter object's active state. The next
	/// RefreshCameraFilters call sets it again from the brightness, contrast and gamma values.
	/// </summary>
	void Update()
	{
		if (GlobalSettings.Instance && GlobalSettings.Instance.turnOnMyCheats)
		{
			if (Input.GetKeyDown(KeyCode.F4))
			{
				brightnessContrastGamma.gameObject.SetActive(!brightnessContrastGamma.gameObject.activeSelf);
            }
		}
    }
	
	/// <summary>
	/// Rejects only the COUNT sentinel. Any other value is applied and refreshed even when it
	/// equals the current one.
	/// </summary>
	public void ChangeRenderQuality( RenderQuality renderQuality )
	{
        if (renderQuality == RenderQuality.COUNT)
        {
            return;
        }

		currentQuality = renderQuality;
		
		RefreshSettings();
	}

    public void ChangeWaterQuality(RenderQuality renderQuality)
    {
        if (renderQuality == RenderQuality.COUNT)
        {
            return;
        }

        currentWaterQuality = renderQuality;

        RefreshWaterSettings();
    }
	
	/// <summary>
	/// Returns early when the level is unchanged. The new value is always stored, but
	/// RefreshVRShadows changes nothing outside VR.
	/// </summary>
	public void ChangeVRShadows( ShadowsQuality shadowsQuality )
    {
		if (shadowsQuality == currentShadowsQuality )
        {
			return;
        }
		
		currentShadowsQuality = shadowsQuality;

        RefreshVRShadows();
    }

    /// <summary>
    /// In Unity, masterTextureLimit n skips the top n mip levels. So 0 is full-size textures, 1 is
    /// half size, and 2 is quarter size.
    /// </summary>
    public void ChangeTextureQuality(int textureQuality)
    {
        currentTextureQuality = textureQuality;
        if (currentTextureQuality == 0)
        {
            QualitySettings.masterTextureLimit = 2;
        } else
        if (currentTextureQuality == 1)
        {
            QualitySettings.masterTextureLimit = 1;
        } else
        if (currentTextureQuality == 2)
        {
            QualitySettings.masterTextureLimit = 0;
        }
    }
	
	/// <summary>
	/// Reads the current display mode through WindowMod. If the requested size is larger in either
	/// dimension, the display mode is changed first. For example, on a 1920x1080 mode a 2560x1440
	/// request triggers ChangeDisplaySettings, while 1280x720 does not. A refreshRate of zero or
	/// less uses the overload without a rate.
	/// </summary>
	public void ChangeResolution( int width, int height, bool fullScreen, int refreshRate = 0)
	{
        var setting = WindowMod.GetCurrentSettings();
        Utilities.LogError("ChangeResolution: " + setting.dmPelsWidth + " | " +  width + " x " + setting.dmPelsHeight + " | " + height + " fullscreen: " + fullScreen + " " + refreshRate + "Hz", "orange", true);
        if (setting.dmPelsWidth < width || setting.dmPelsHeight < height)
        {
			Utilities.LogError("WindowMod.ChangeDisplaySettings", "white", false);
            WindowMod.ChangeDisplaySettings(width, height);
		}

		if (refreshRate > 0)
		{
            Screen.SetResolution(width, height, fullScreen, refreshRate);
        } else
		{
            Screen.SetResolution(width, height, fullScreen);
        }
        resolutionWidth = width;
        resolutionHeight = height;
    }

    /// <summary>
    /// Cycles VERY_LOW, LOW, MEDIUM, HIGH, VERY_HIGH and back. VERY_HIGH + 1 equals COUNT, which
    /// wraps to 0 before ChangeRenderQuality sees it.
    /// </summary>
    public void ToggleQuality()
	{
		currentQuality = currentQuality + 1;
		if (currentQuality == RenderQuality.COUNT)
		{
			currentQuality = 0;
		}
		
		ChangeRenderQuality(currentQuality);
    }

    [Button]
    public void RefreshAll()
    {
        RefreshSettings();
        RefreshWaterReflection();
        RefreshVsync();
        RefreshPostprocesses();
        RefreshWaterRipples();
        RefreshCameraFilters();

		RefreshVRShadows();

        // Used this trick for a proper system tunning up
  		LeanTween.delayedCall(0.01f, RefreshWaterSettings).setIgnoreTimeScale(true); // Hack. Need to set water quality after few frames after water spawn
    }






    /// <summary>
    /// Picks the definition row for currentQuality. In VR with forceVRQuality, LOW and MEDIUM are
    /// raised to HIGH and the row comes from the VR array, while VERY_LOW, HIGH and VERY_HIGH keep
    /// their index. For example, MEDIUM in forced VR uses qualityDefinitionsVR[3].
    /// </summary>
    public void RefreshSettings()
    {	
		RenderQuality quality = currentQuality;
		QualityDefinition settings = qualityDefinitions[(int)quality];

		if (VRManager.IsVROn() && VRManager.Instance.forceVRQuality)
        {
			if (quality == RenderQuality.LOW || quality == RenderQuality.MEDIUM)
			{
				quality = RenderQuality.HIGH;
			}
            settings = qualityDefinitionsVR[(int)quality];
        }
		
        // Setting the Unity quality level resets engine values such as shadow distance and LOD
        // bias. That is why it comes before the overrides below, which would otherwise be
        // overwritten.
        QualitySettings.SetQualityLevel(settings.qualityLevel);
		if (GameController.Instance)
		{
			if (uNature.Core.FoliageClasses.FoliageCore_MainManager.instance)
			{
				if (VRManager.IsVROn())
				{
					// In VR a non-zero definition density means "use the game's VR density", not
					// the definition's own number.
					if (settings.grassDensity > 0)
					{
						uNature.Core.FoliageClasses.FoliageCore_MainManager.instance.density = GameController.Instance.vrGrassDensity;
					} else
					{
						uNature.Core.FoliageClasses.FoliageCore_MainManager.instance.density = 0;
					}
					uNature.Core.FoliageClasses.FoliageCore_MainManager.instance.globalFadeDistance = GameController.Instance.vrGrassDistance;
				} else
				{
					uNature.Core.FoliageClasses.FoliageCore_MainManager.instance.density = settings.grassDensity;
				}
			}

		    if (VRManager.IsVROn())
		    {
				foreach (GameObject terrainObject in GameController.Instance.terrainsNormal)
                {
                    if (terrainObject != null)
                    {
                        Terrain terrain = terrainObject.GetComponent<Terrain>();
                        if (terrain != null)
                        {
                            // Under VR, terrain trees and foliage are turned off entirely when the
                            // row's grass density is zero.
                            terrain.drawTreesAndFoliage = settings.grassDensity > 0.0f;
                        }
                    }
                }

                // The base bias is picked by level type and then scaled. For example, a VR bias of
                // 2 with shadowsFactor 0.5 gives 1.
                QualitySettings.lodBias = GameController.Instance.iceLevel ? GameController.Instance.vrLodBiasIce : GameController.Instance.vrLodBias; /// LOD Bias for performance
				QualitySettings.lodBias *= settings.shadowsFactor;

				// Trick with particle systems performance kostyl
				GameController.Instance.fishingPlayer.dustParticles.EnableEmission(false);
                // Dust emission is always off in VR. Underwater particles emit only for HIGH and
                // VERY_HIGH, whose integer values are 3 and above.
                if (GameController.Instance.fishingPlayer.underwaterCamera.GetComponentInChildren<ParticleSystem>())
                {
                    GameController.Instance.fishingPlayer.underwaterCamera.GetComponentInChildren<ParticleSystem>().EnableEmission(((int)quality >= 3));
                }

				if (GameController.Instance.refreshVRQualityAll != null)
				{
					for (int i = 0; i < GameController.Instance.refreshVRQualityAll.Length; i++)
					{
						if (GameController.Instance.refreshVRQualityAll[i])
						{
							GameController.Instance.refreshVRQualityAll[i].Refresh();
						}
					}
				}
            }
        }

		// Update Grass and Trees Settings for Current Quality
		if (GameController.Instance && GameController.Instance.unityGrassDistance.y > 0.0f) // If we need to hide unity grass at all
        {
            // Runs only when unityGrassDistance.y is positive, and then adjusts every non-null
            // terrain.
            for (int i = 0; i < GameController.Instance.terrainsNormal.Count; i++)
            {
                if (GameController.Instance.terrainsNormal[i] != null)
                {
                    Terrain terrain = GameController.Instance.terrainsNormal[i].GetComponent<Terrain>();

                    if (VRManager.IsVROn() && GameController.Instance)
                    {
						terrain.detailObjectDistance = GameController.Instance.vrGrassDistance; 
						terrain.detailObjectDensity = GameController.Instance.vrGrassDensity;
                    }
					else
					{
						// For example, a distance range of x=20 and y=80 with grassDensity 0.5
						// gives 50. Mathf.Lerp clamps a density above 1 to 80.
						terrain.detailObjectDistance = Mathf.Lerp( GameController.Instance.unityGrassDistance.x, GameController.Instance.unityGrassDistance.y, settings.grassDensity); // interpolate between values
					}
                }
            }
        }

		// Update birds
        if (birdObjects != null)
		{
			// Showing birds happens at once, while hiding waits 0.1 s. The closure uses the row
			// picked during this call.
			LeanTween.delayedCall(settings.useBirds ? 0 : 0.1f, () =>
            {
                for (int i = 0; i < birdObjects.Length; i++)
                {
                    birdObjects[i].SetActive(settings.useBirds);
                }
            });
		}
		
		// With forced VR quality, shadows come from currentShadowsQuality. Otherwise they come
		// from the game's distances and cascade settings below.
		if (VRManager.IsVROn() && VRManager.Instance.forceVRQuality)
		{
			// Shadows
			RefreshVRShadows();
		} else
		{
			if (GameController.Instance)
			{
				// Winter levels use their own base distance. The base is scaled by the row's
				// factor, so 100 with factor 0.5 gives 50.
				float shadowDistance = (GameController.Instance.iceLevel ? GameController.Instance.shadowDistanceWinter : GameController.Instance.shadowDistance) * settings.shadowsFactor;
				
				QualitySettings.shadowDistance = shadowDistance; /// Shadow Distance for performance
				QualitySettings.shadowCascades = GameController.Instance.iceLevel ? GameController.Instance.shadowMaxCascadesWinter : GameController.Instance.shadowMaxCascades;
				if (QualitySettings.shadowCascades == 4)
				{		 
					Vector3 cascade4Split = new Vector3(0, 0, 0);
					// Cascade splits are scaled by 150 divided by the shadow distance. A distance
					// of 150 leaves the split unchanged, and a distance of 75 doubles it.
					float referenceFactor = 150/shadowDistance;
					cascade4Split = GameController.Instance.shadow4CascadeSplit * referenceFactor;
					UnityEngine.QualitySettings.shadowCascade4Split = cascade4Split;
				} else
				if (QualitySettings.shadowCascades == 2)
				{
					UnityEngine.QualitySettings.shadowCascade2Split = GameController.Instance.shadow2CascadeSplit;
				}
				
				// shadows resolution in options
				if (QualitySettings.shadowResolution > GameController.Instance.maxShadowResolution)
				{
					QualitySettings.shadowResolution = GameController.Instance.maxShadowResolution;
				}
			}
		}

        // The unscaled delay lets the water refresh run even while timeScale is zero.
        LeanTween.delayedCall(0.01f, RefreshWaterSettings).setIgnoreTimeScale(true);
	}



    /// <summary>
    /// Uses currentWaterQuality to pick from the non-VR definitions in every mode. The water plugin
    /// is first set to quality level 4, and then resolution and caustics are overridden.
    /// </summary>
    public void RefreshWaterSettings()
    {
		RenderQuality quality = currentWaterQuality;
		QualityDefinition settings = qualityDefinitions[(int)quality];

        UltimateWater.WaterQualitySettings.Instance.SetQualityLevel(4); // Set quality high by default

        if (water)
        {
            water.WindWaves.Resolution = settings.windWavesResolution;

            if (GameController.Instance) // Custom things
            {
                if (VRManager.IsVROn())
                {
                    GameController.Instance.azureSkyController.sunLightWaterEffects.enabled = false; // Disable water caustics on VR
                    GameController.Instance.azureSkyController.moonLightWaterEffects.enabled = false;
                }
                else
                {
                    // Outside VR, caustics need all three conditions: useCaustics set, a non-ice
                    // level, and water geometry that is not custom meshes. Moonlight effects
                    // follow the same rule.
                    GameController.Instance.azureSkyController.sunLightWaterEffects.enabled = settings.useCaustics && !GameController.Instance.iceLevel && (water.Geometry.GeometryType != UltimateWater.Internal.WaterGeometry.Type.CustomMeshes);
                    GameController.Instance.azureSkyController.moonLightWaterEffects.enabled = settings.useCaustics && !GameController.Instance.iceLevel && (water.Geometry.GeometryType != UltimateWater.Internal.WaterGeometry.Type.CustomMeshes);
                }
            }
        }

		if (GameController.Instance && GameController.Instance.fishingPlayer)
		{
            // The ripple simulation takes the new resolution only through its own Refresh, and it
            // is then re-toggled through RefreshWaterRipples.
            GameController.Instance.fishingPlayer.waterSimulationSpace.PixelsPerUnit = settings.waterRipplesQuality;
            GameController.Instance.fishingPlayer.waterSimulationSpace.Refresh();

            RefreshWaterRipples();
		}
	}

    /// <summary>
    /// NONE sets the mask to zero, leaving the skybox as the only reflection, at resolution 0.1.
    /// SIMPLE and FULL both restore the cached mask and differ only in resolution: 0.3 and 0.65.
    /// </summary>
    public void RefreshWaterReflection()
	{
        if (water == null)
        {
            return;
        }

        if( reflectionQuality == ReflectionQuality.NONE )
		{
            water.PlanarReflection.ReflectionMask = 0;
            water.PlanarReflection.ReflectSkybox = true;
            water.PlanarReflection.Resolution = 0.1f;
        } else
        if( reflectionQuality == ReflectionQuality.SIMPLE )
        {
            water.PlanarReflection.ReflectionMask = reflectionMask;
            water.PlanarReflection.ReflectSkybox = true;
            water.PlanarReflection.Resolution = 0.3f;
        } else
        if (reflectionQuality == ReflectionQuality.FULL)
        {
            water.PlanarReflection.ReflectionMask = reflectionMask;
            water.PlanarReflection.ReflectSkybox = true;
            water.PlanarReflection.Resolution = 0.65f;
        }
			
		// The reflection colour is reset only while the underwater camera is off.
		if (GameController.Instance && !GameController.Instance.fishingPlayer.underwaterCamera.isTurnedOn)
        {
            GameController.Instance.waterParameters.SetReflectionColor(false);
        }
    }

    public void RefreshVsync()
    {
        // VR always ends with vSyncCount 0, whatever useVsync holds.
        QualitySettings.vSyncCount = useVsync ? 1 : 0;
		if (VRManager.IsVROn())
		{
			QualitySettings.vSyncCount = 0;
		}

        LeanTween.delayedCall(0.01f, RefreshWaterSettings).setIgnoreTimeScale(true);
    }

    /// <summary>
    /// Needs the player and its first post-processing behaviour, and returns early without them. VR
    /// turns off motion blur and volumetric fog and zeroes underwater blur. It keeps ambient
    /// occlusion only on ocean levels. Outside VR these follow the user's fields.
    /// </summary>
    public void RefreshPostprocesses()
    {
        if (!GameController.Instance || !GameController.Instance.fishingPlayer || !GameController.Instance.fishingPlayer.postProcessingBehaviour_1) { return; }

        if (VRManager.IsVROn())
        {
            GameController.Instance.fishingPlayer.amplifyMotionEffect.enabled = false;
            if (GameController.Instance.fishingPlayer.ufpsCamera.GetComponent<AmplifyMotionCamera>())
            {
                GameController.Instance.fishingPlayer.ufpsCamera.GetComponent<AmplifyMotionCamera>().enabled = false;
            }
			if (GameController.Instance.fishingPlayer.ufpsCamera.GetComponent<VolumetricFogAndMist.VolumetricFogPosT>())
			{
				GameController.Instance.fishingPlayer.ufpsCamera.GetComponent<VolumetricFogAndMist.VolumetricFogPosT>().enabled = false;
			}
            GameController.Instance.fishingPlayer.amplifyOcclusion.enabled = GameController.Instance.oceanLevel;
            GameController.Instance.fishingPlayer.amplifyOcclusionUnderwater.enabled = true;
            GameController.Instance.fishingPlayer.underwaterCamera.GetComponent<UltimateWater.UnderwaterIME>()._Blur.Iterations = 0;
            GameController.Instance.fishingPlayer.underwaterCamera.GetComponent<UltimateWater.UnderwaterIME>()._CameraBlurScale = 0f;
        } else
        {
            GameController.Instance.fishingPlayer.amplifyMotionEffect.enabled = useMotionBlur;
            GameController.Instance.fishingPlayer.amplifyOcclusion.enabled = useAO;
            GameController.Instance.fishingPlayer.amplifyOcclusionUnderwater.enabled = useAO;
            GameController.Instance.fishingPlayer.underwaterCamera.GetComponent<UltimateWater.UnderwaterIME>()._CameraBlurScale = underwaterBlur;
        }
        
        // The antialiasing settings are read, edited and assigned back to the profile as a whole.
        // With blur 0.625, Lerp(0.6, 1, 0.625) gives 0.85 stationary and 0.75 motion blending.
        AntialiasingModel.Settings aaSettings = GameController.Instance.fishingPlayer.postProcessingBehaviour_1.profile.antialiasing.settings;
        aaSettings.taaSettings.stationaryBlending = Mathf.Lerp(0.6f, 1f, blur);
        aaSettings.taaSettings.motionBlending = Mathf.Lerp(0.6f, 1f, blur) - 0.1f;
        GameController.Instance.fishingPlayer.postProcessingBehaviour_1.profile.antialiasing.settings = aaSettings;

        if (VRManager.IsVROn())
		{
			// With blur 0.625, the VR range gives Lerp(0.2, 1, 0.625) = 0.7, so stationary is 0.6
			// and motion is 0.5. The non-VR branch gives 0.8125 and 0.7125.
			GameController.Instance.fishingPlayer.postProcessLayer.temporalAntialiasing.stationaryBlending = Mathf.Lerp(0.2f, 1f, blur) - 0.1f;
			GameController.Instance.fishingPlayer.postProcessLayer.temporalAntialiasing.motionBlending = Mathf.Lerp(0.2f, 1f, blur) - 0.2f;
		} else
        {
			GameController.Instance.fishingPlayer.postProcessLayer.temporalAntialiasing.stationaryBlending = Mathf.Lerp(0.5f, 1f, blur);
			GameController.Instance.fishingPlayer.postProcessLayer.temporalAntialiasing.motionBlending = Mathf.Lerp(0.5f, 1f, blur) - 0.1f;
		}
    }

    public void RefreshWaterRipples()
    {
		// Both steps need the player; without it nothing changes.
		if (!GameController.Instance || !GameController.Instance.fishingPlayer) { return; }
		
		// Hack
        GameController.Instance.fishingPlayer.waterSimulationSpace.gameObject.SetActive(false);
        // Turning the object off and then on forces Unity's OnDisable/OnEnable, which restarts the
        // simulation even when it was already active.
        GameController.Instance.fishingPlayer.waterSimulationSpace.gameObject.SetActive(useWaterRipples);

        // Hack
        GameController.Instance.fishingPlayer.rain.GetComponent<UltimateWater.WaterParticleDisplacement>().enabled = useWaterRipples;
    }

    /// <summary>
    /// Writes all three values, then keeps the filter active only when one of them differs from the
    /// neutral set. For example, contrast 0.1 with the other two neutral leaves it on.
    /// </summary>
    public void RefreshCameraFilters()
    {
        if (brightnessContrastGamma)
        {
            brightnessContrastGamma.Brightness = cameraBrightness;
            brightnessContrastGamma.Contrast = cameraContrast;
            brightnessContrastGamma.Gamma = cameraGamma;
			
			bool enable = (cameraBrightness != 0f || cameraContrast != 0f || cameraGamma != 1f);
			
			brightnessContrastGamma.gameObject.SetActive(enable);
        }
    }

    public void RefreshnewParams()
    {

    }

    /// <summary>
    /// Does nothing outside VR. While the menu is shown, it forces full shadows at high resolution,
    /// whatever the stored level. NONE disables shadows but leaves the previous resolution.
    /// </summary>
    public void RefreshVRShadows()
    {
        if (!VRManager.IsVROn())
        {
            return;
        }

        if (MenuManager.Instance && MenuManager.Instance.gameObject.activeSelf)
        {
            QualitySettings.shadows = ShadowQuality.All;
            QualitySettings.shadowResolution = ShadowResolution.High;
            return;
        }
        if (currentShadowsQuality == ShadowsQuality.NONE)
        {
            QualitySettings.shadows = ShadowQuality.Disable;
        }
        else
        if (currentShadowsQuality == ShadowsQuality.LOW)
        {
            QualitySettings.shadows = ShadowQuality.HardOnly;
            QualitySettings.shadowResolution = ShadowResolution.Low;
        }
        else
        if (currentShadowsQuality == ShadowsQuality.MEDIUM)
        {
            QualitySettings.shadows = ShadowQuality.HardOnly;
            QualitySettings.shadowResolution = ShadowResolution.Medium;
        }
        else
        if (currentShadowsQuality == ShadowsQuality.HIGH)
        {
            QualitySettings.shadows = ShadowQuality.All;
            QualitySettings.shadowResolution = ShadowResolution.High;
        }
    }

    /// <summary>
    /// Switches to temporal antialiasing right away, then applies the chosen mode after 0.1 s. The
    /// delayed closure reads currentAntialiasing when it runs, so a later change before then is
    /// what gets applied.
    /// </summary>
    public void RefreshAntialiasing()
    {
        if (!GameController.Instance || !GameController.Instance.fishingPlayer || !GameController.Instance.fishingPlayer.postProcessLayer) { return; }

        GameController.Instance.fishingPlayer.postProcessLayer.antialiasingMode = PostProcessLayer.Antialiasing.TemporalAntialiasing; /// Must be here to refresh (bug)

        LeanTween.delayedCall(0.1f, () =>
        {
            if (currentAntialiasing == Antialiasing.NONE)
            {
                GameController.Instance.fishingPlayer.postProcessLayer.antialiasingMode = PostProcessLayer.Antialiasing.None;
            }
            else if (currentAntialiasing == Antialiasing.FXAA)
            {
                GameController.Instance.fishingPlayer.postProcessLayer.antialiasingMode = PostProcessLayer.Antialiasing.FastApproximateAntialiasing;
            }
            else
            {
                GameController.Instance.fishingPlayer.postProcessLayer.antialiasingMode = PostProcessLayer.Antialiasing.TemporalAntialiasing;
            }
        });
    }


    /// <summary>
    /// Indexes the VR array with currentQuality as is, without the LOW/MEDIUM-to-HIGH raise or the
    /// forceVRQuality check that RefreshSettings applies.
    /// </summary>
    public QualityDefinition GetQualityDefinition()
	{
        if (VRManager.IsVROn())
        {
            return qualityDefinitionsVR[(int)currentQuality];
        }
		return qualityDefinitions[(int)currentQuality];
	}
	
    [Button]
    public void OnSceneChanged()
    {
        birdObjects = MultiTags.FindGameObjectsWithMultiTag("BIRDS");

        // Water refs
        if (GameController.Instance)
        {
            water = GameController.Instance.water;
        } else
        {
            water = FindObjectOfType<UltimateWater.Water>();
        }

        if (water != null)
        {
            reflectionMask = water.PlanarReflection.ReflectionMask;
        }
    }

	public void CheckSystemSpecification()
    {
	}
	
	
	
    /// <summary>
    /// Writes every option under the current profile's prefix, with enums stored as ints. The key
    /// strings must match those in Load. An exception from writer.Save is logged, and the log line
    /// after it still runs.
    /// </summary>
    public void Save()
    {
        string prefix = GlobalSettings.Instance.saveManager.GetCurrentProfilePrefix();
        using (ES2Writer writer = ES2Writer.Create(prefix))
        {
			writer.Write<int>(resolutionWidth, "resolutionWidth");
			writer.Write<int>(resolutionHeight, "resolutionHeight");

            writer.Write<int>((int)currentQuality, "currentQuality");
			writer.Write<int>((int)currentWaterQuality, "currentWaterQuality");
			writer.Write<int>((int)reflectionQuality, "reflectionQuality");
			writer.Write<int>((int)currentShadowsQuality, "shadowsQuality");
			writer.Write<int>((int)currentAntialiasing, "antialiasing");
            writer.Write(currentTextureQuality, "currentTextureQuality");

            writer.Write(useWaterRipples, "useWaterRipples");
			writer.Write(useMotionBlur, "useMotionBlur");
			writer.Write(useVsync, "useVsync");
			writer.Write(useAO, "useAO");
            writer.Write(fov, "fov");

            writer.Write(underwaterBlur, "underwaterBlur");
            writer.Write(underwaterDistortion, "underwaterDistortion");

            writer.Write(blur, "blur");

            writer.Write(cameraBrightness, "cameraBrightness");
            writer.Write(cameraContrast, "cameraContrast");
            writer.Write(cameraGamma, "cameraGamma");

            try
            {
                writer.Save();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e, this);
            }
            Debug.Log("Save RenderSettings");
        }
    }

    /// <summary>
    /// The reflection reset and the VRAM tiers only supply fallbacks for keys missing from the
    /// save. SystemInfo.graphicsMemorySize is in megabytes, so a 1536 MB card falls into the MEDIUM
    /// tier with texture level 1.
    /// </summary>
    public void Load()
    {
		// Reset first
        reflectionQuality = ReflectionQuality.FULL;


        Debug.Log("VRAM: " + SystemInfo.graphicsMemorySize);
        if (SystemInfo.graphicsMemorySize < 1000) // Mostly mobiliy GPU
        {
            currentQuality = RenderQuality.LOW; // Hack
            currentWaterQuality = RenderQuality.LOW; // Hack
            currentTextureQuality = 0; // Hack

            Debug.Log("VRAM quality: LOW");
        }
        else
        if (SystemInfo.graphicsMemorySize < 2000) // Maybe PC:CPU
        {
            currentQuality = RenderQuality.MEDIUM; // Hack
            currentWaterQuality = RenderQuality.MEDIUM; // Hack
            currentTextureQuality = 1; // Hack

            Debug.Log("VRAM quality: MEDIUM");
        }
        else // PC GPU
        {
            currentQuality = RenderQuality.VERY_HIGH; // Hack
            currentWaterQuality = RenderQuality.VERY_HIGH; // Hack
            currentTextureQuality = 2; // Hack

            Debug.Log("VRAM quality: HIGH");
        }

        string prefix = GlobalSettings.Instance.saveManager.GetCurrentProfilePrefix();
        using (ES2Reader reader = ES2Reader.Create(prefix))
        {
			// With no saved size, VR falls back to 800x600 and other modes to the desktop
			// resolution.
			resolutionWidth = SaveManager.Read<int>(reader, "resolutionWidth", VRManager.IsVROn() ? 800 : Screen.currentResolution.width);
			resolutionHeight = SaveManager.Read<int>(reader, "resolutionHeight", VRManager.IsVROn() ? 600 : Screen.currentResolution.height);
			Debug.Log("resolutionWidth: " + resolutionWidth + " resolutionHeight: " + resolutionHeight);
			
			// The arcade platform always goes fullscreen at the desktop size, whatever was saved.
			// VR with no saved width switches to windowed 800x600.
			if (GlobalSettings.Instance.currentPlatform == GlobalSettings.Platform.ARCADE)
			{
                resolutionWidth = Screen.currentResolution.width;
                resolutionHeight = Screen.currentResolution.height;
				ChangeResolution(resolutionWidth, resolutionHeight, true); // Just Force
            } else
			if (VRManager.IsVROn() && !reader.TagExists("resolutionWidth")) // if player has not resolution saved yet
			{
				ChangeResolution(800, 600, false); // Duct tape hack
			}

			// A saved size larger than the current window is applied, keeping the current
			// fullscreen mode. A width or height of 0 or 1 skips this, as in Start.
			if (resolutionWidth > Screen.width || resolutionHeight > Screen.height)
			{
				Utilities.LogError("Wrong resolution prefs: " + Screen.width + " x " + Screen.height + " (" + resolutionWidth + " x " + resolutionHeight + ")", "red");
                if ((resolutionWidth != 0 && resolutionHeight != 0) && (resolutionWidth != 1 && resolutionHeight != 1))
                {
                    ChangeResolution(resolutionWidth, resolutionHeight, Screen.fullScreen);
                }
            }

			currentQuality = (RenderQuality)SaveManager.Read<int>(reader, "currentQuality", (int)currentQuality);
			currentWaterQuality = (RenderQuality)SaveManager.Read<int>(reader, "currentWaterQuality", (int)currentWaterQuality);
            currentTextureQuality = SaveManager.Read<int>(reader, "currentTextureQuality", currentTextureQuality);

            reflectionQuality = (ReflectionQuality)SaveManager.Read<int>(reader, "reflectionQuality", (int)reflectionQuality);
			// The fallbacks 1 and 2 are ShadowsQuality.LOW and Antialiasing.TAA.
			currentShadowsQuality = (ShadowsQuality)SaveManager.Read<int>(reader, "shadowsQuality", 1);
			currentAntialiasing = (Antialiasing)SaveManager.Read<int>(reader, "antialiasing", 2);

            useWaterRipples = SaveManager.Read<bool>(reader, "useWaterRipples", true);
			useMotionBlur = SaveManager.Read<bool>(reader, "useMotionBlur", true);
			useVsync = SaveManager.Read<bool>(reader, "useVsync", false);
			useAO = SaveManager.Read<bool>(reader, "useAO", true);
			fov = SaveManager.Read<float>(reader, "fov", 60f);
			if (fov < 50 || fov > 100)
			{
				fov = 60;
			}

            underwaterBlur = SaveManager.Read<float>(reader, "underwaterBlur", 0.2f); // 0.3f by default
            underwaterDistortion = SaveManager.Read<bool>(reader, "underwaterDistortion", !VRManager.IsVROn()); // true by default
            blur = SaveManager.Read<float>(reader, "blur", 0.625f);

            cameraBrightness = SaveManager.Read<float>(reader, "cameraBrightness", 0f);
            cameraContrast = SaveManager.Read<float>(reader, "cameraContrast", 0f);
            cameraGamma = SaveManager.Read<float>(reader, "cameraGamma", 1f);
        }

		CheckSystemSpecification();
		// Applies everything that was just loaded; antialiasing is not included.
		RefreshAll();
    }


    /// <summary>
    /// Unity's editor also calls a MonoBehaviour method with this name when the component is added
    /// or reset. At runtime it rebuilds defaults, applies them and writes them to the profile. The
    /// VR tier is checked before the VRAM tiers. Unlike Load, shadows quality is set here only for
    /// VR.
    /// </summary>
    public void Reset()
    {
        // The current window size is the baseline; arcade and VR then override it below.
        resolutionWidth = Screen.width;
        resolutionHeight = Screen.height;

        if (GlobalSettings.Instance.currentPlatform == GlobalSettings.Platform.ARCADE)
        {
            resolutionWidth = Screen.currentResolution.width;
            resolutionHeight = Screen.currentResolution.height;
            ChangeResolution(resolutionWidth, resolutionHeight, true); // Just Force
        }
        else
        if (VRManager.IsVROn())
        {
            ChangeResolution(800, 600, false); // Duct tape hack
        }

        if (VRManager.IsVROn())
        {
            currentQuality = RenderQuality.VERY_LOW;
            currentWaterQuality = RenderQuality.MEDIUM; // Hack
            currentTextureQuality = 2; // Hack
            currentShadowsQuality = ShadowsQuality.LOW;

            Debug.Log("VRAM quality: VR");
        }
        else
        if (SystemInfo.graphicsMemorySize < 1000) // Mostly mobiliy GPU
        {
            currentQuality = RenderQuality.LOW;
            currentWaterQuality = RenderQuality.LOW; // Hack
            currentTextureQuality = 0; // Hack

            Debug.Log("VRAM quality: LOW");
        }
        else
         if (SystemInfo.graphicsMemorySize < 2000) // Maybe PC:CPU
        {
            currentQuality = RenderQuality.MEDIUM;
            currentWaterQuality = RenderQuality.MEDIUM; // Hack
            currentTextureQuality = 1; // Hack

            Debug.Log("VRAM quality: MEDIUM");
        }
        else // PC GPU
        {
            currentQuality = RenderQuality.VERY_HIGH;
            currentWaterQuality = RenderQuality.VERY_HIGH; // Hack
            currentTextureQuality = 2; // Hack

            Debug.Log("VRAM quality: HIGH");
        }

        // VR gets SIMPLE reflections and every other mode gets FULL.
        if (VRManager.IsVROn())
        {
            reflectionQuality = ReflectionQuality.SIMPLE;
        }
        else
        {
            reflectionQuality = ReflectionQuality.FULL;
        }
        currentAntialiasing = Antialiasing.TAA; // By default

        useWaterRipples = true;
        useMotionBlur = true;
        useVsync = false;
        useAO = true;
        fov = 60;

        underwaterBlur = 0.2f; // 0.3f by default
        underwaterDistortion = !VRManager.IsVROn(); // true by default
        blur = 0.625f;

        cameraBrightness = 0;
        cameraContrast = 0;
        cameraGamma = 1;

        // Applies the defaults first and then saves, so the stored profile matches what is on
        // screen.
        RefreshAll();
        Save();
    }
}
