// Stand-in for UltimateWater's Water component and its modules: visual settings holders (nothing is drawn); WaterFloat holds a body up at the surface.
using System;
using UnityEngine;
using UltimateWater.Internal;

namespace UltimateWater
{
    public class Water : MonoBehaviour
    {
        public ProfilesManager ProfilesManager { get; } = new ProfilesManager();
        public PlanarReflection PlanarReflection { get; } = new PlanarReflection();
        public WaterGeometry Geometry { get; } = new WaterGeometry();
        public WindWaves WindWaves { get; } = new WindWaves();

        [Serializable]
        public struct WeightedProfile
        {
            public WaterProfileData Profile;
            public float Weight;

            public WeightedProfile(WaterProfile profile, float weight)
            {
                Profile = profile != null ? profile.Data : null;
                Weight = weight;
            }
        }
    }

    public class ProfilesManager
    {
        public Water.WeightedProfile[] Profiles { get; private set; } = new Water.WeightedProfile[0];

        public void SetProfiles(params Water.WeightedProfile[] profiles)
        {
            Profiles = profiles ?? new Water.WeightedProfile[0];
        }
    }

    public class WaterProfile : ScriptableObject
    {
        public WaterProfileData Data = new WaterProfileData();
    }

    [Serializable]
    public class WaterProfileData
    {
        public Color DiffuseColor = Color.white;
        public Color AbsorptionColor = Color.white;
        public Gradient AbsorptionColorByDepth = new Gradient();
        public float Directionality;
    }

    public class PlanarReflection
    {
        public LayerMask ReflectionMask;
        public bool ReflectSkybox;
        public float Resolution;
    }

    public class WindWaves
    {
        public int Resolution;
        public Transform WindDirectionPointer;
    }

    public enum WaterRenderMode
    {
        DefaultQueue,
        ImageEffectForward,
        ImageEffectDeferred
    }

    public class WaterCamera : MonoBehaviour
    {
        public WaterRenderMode RenderMode;
        public bool RenderWaterDepth = true;
        public bool RenderVolumes = true;
    }

    public class UnderwaterIME : MonoBehaviour
    {
        public float _CameraBlurScale;
        public Blur _Blur = new Blur();
        public bool EffectEnabled = true;
    }

    public class WaterInteractive : MonoBehaviour
    {
        public float Multiplier = 1f;
    }

    // A body with it floats: near and under the surface (y 0) the water holds it up there and
    // damps it.
    public class WaterFloat : MonoBehaviour
    {
        /// <summary>
        /// Unlike UltimateWater, the surface here is always the flat plane y 0. The Water position
        /// and waves are ignored.
        /// </summary>
        void FixedUpdate()
        {
            Rigidbody body = GetComponent<Rigidbody>();
            if (body && !body.isKinematic && transform.position.y < 0.5f)
            {
                // A body at rest 0.2 below the surface gets gravity cancelled plus 0.2 × 50 = 10
                // upward. The velocity term damps any motion.
                body.AddForce(-Physics.gravity - Vector3.up * transform.position.y * 50f - body.velocity * 14f, ForceMode.Acceleration);
            }
        }
    }

    public class WaterForce : MonoBehaviour
    {
        public class Data
        {
            public Vector3 Position;
            public float Force;
        }
    }

    public class WaterRipples : MonoBehaviour
    {
        // Ripples are a GPU simulation: forces have nowhere to go headless.
        public static void AddForce(System.Collections.Generic.List<WaterForce.Data> data, float radius)
        {
        }
    }

    public class WaterVolumeAdd : MonoBehaviour
    {
    }

    public class WaterVolumeSubtract : MonoBehaviour
    {
        public void AssignTo(Water water)
        {
        }
    }

    public class WaterParticleDisplacement : MonoBehaviour
    {
        public ParticleSystem _System;

        public void Initialize(Water water)
        {
        }
    }

    public class WaterSimulationArea : MonoBehaviour
    {
        public int PixelsPerUnit = 16;

        public void Refresh()
        {
        }
    }

    public class WaterProjectSettings
    {
        public static WaterProjectSettings Instance { get; } = new WaterProjectSettings();

        public bool ClipWaterCameraRange = true;
    }

    public class WaterQualitySettings
    {
        public static WaterQualitySettings Instance { get; } = new WaterQualitySettings();

        public void SetQualityLevel(int index)
        {
        }
    }
}

namespace UltimateWater.Internal
{
    public class WaterGeometry
    {
        public Type GeometryType;

        public enum Type
        {
            Auto,
            CustomMeshes
        }
    }

    public class Blur
    {
        public int Iterations = 1;
    }
}
