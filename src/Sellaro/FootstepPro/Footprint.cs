/*
 * Stands for one footprint decal that FootprintSystem draws and ages. Each footprint registers
 * with the singleton system on Awake and OnEnable, and unregisters on disable or destroy. The
 * system's Update calls Advance each frame, which fades the material by an AnimationCurve and
 * destroys the footprint once FadeLength has passed. Any property write first swaps the shared
 * material for a private copy, which the footprint then owns and destroys.
 */
namespace Sellaro.FootstepPro
{
    using Sellaro.Utils;
    using UnityEngine;

    [ExecuteInEditMode]
    [AddComponentMenu("FootprintSystem/Footprint")]
    public class Footprint : MonoBehaviour
    {
        /// <summary>
        /// When false, Advance still counts time but never fades or destroys the footprint.
        /// </summary>
        public bool doFade = true;
        public Material Material
        {
            get
            {
                return _Material;
            }
        }
        public float DiffuseStrength
        {
            get
            {
                return _Material.GetFloat("_DiffuseStrength");
            }
            private set
            {
                // The first write clones the material, so fading one footprint leaves the shared
                // asset and other footprints unchanged.
                if (!_UniqueMaterial)
                {
                    _UniqueMaterial = true;
                    _Material = new Material(_Material);
                }
                _Material.SetFloat("_DiffuseStrength", value);
            }
        }

        public float NormalsStrength
        {
            get
            {
                return _Material.GetFloat("_NormalsStrength");
            }
            private set
            {
                if (!_UniqueMaterial)
                {
                    _UniqueMaterial = true;
                    _Material = new Material(_Material);
                }
                _Material.SetFloat("_NormalsStrength", value);
            }
        }

        public bool Flip
        {
            set
            {
                if (!_UniqueMaterial)
                {
                    _UniqueMaterial = true;
                    _Material = new Material(_Material);
                }
                // PlaceLeft sets this to 1; PlaceRight never writes it, so a right footprint keeps
                // whatever value the material already has.
                Material.SetFloat("_HorizontalFlip", value ? 1 : 0);
            }
        }

        [SerializeField]
        private AnimationCurve Fade;

        [SerializeField]
        private Material _Material;

        private float _Time;

        private float _StartDiffuseStrength;
        private float _StartNormalsStrength;

        /// <summary>
        /// Marks _Material as this footprint's own copy, which OnDestroy must free.
        /// </summary>
        private bool _UniqueMaterial;

        private void Awake()
        {
            // Register happens in both Awake and OnEnable; FootprintSystem ignores a footprint
            // that is already in its list.
            Singleton<FootprintSystem>.Instance.Register(this);
            // The starting strengths are read from the material before any fade, and TimeFade
            // scales from these values.
            _StartDiffuseStrength = DiffuseStrength;
            _StartNormalsStrength = NormalsStrength;
            _Time = 0;
        }

        private void OnEnable()
        {
            Singleton<FootprintSystem>.Instance.Register(this);
        }

        private void OnDisable()
        {
            // The IsInitialized check keeps teardown from creating or requesting a system that is
            // not there.
            if (Singleton<FootprintSystem>.IsInitialized)
                Singleton<FootprintSystem>.Instance.Unregister(this);
        }

        private void OnDestroy()
        {
            if (Singleton<FootprintSystem>.IsInitialized)
                Singleton<FootprintSystem>.Instance.Unregister(this);
            if (_UniqueMaterial && _Material != null)
            {
                // Destroy is deferred and only allowed in play mode, so edit mode needs
                // DestroyImmediate.
                if (Application.isPlaying) Destroy(_Material);
                else DestroyImmediate(_Material);
            }
        }

        private void OnDrawGizmos()
        {
            DrawGizmo(false);
        }

        private void OnDrawGizmosSelected()
        {
            DrawGizmo(true);
        }

        public void PlaceRight(Vector3 position)
        {
            transform.position = position;
            Transform();
        }

        public void PlaceLeft(Vector3 position)
        {
            Flip = true;
            transform.position = position;
            Transform();
        }

        public void Advance()
        {
            _Time += Time.deltaTime;
            var system = Singleton<FootprintSystem>.Instance;
            TimeFade(system);
        }

        private void Transform()
        {
            // Only the yaw is kept, turned by 180 degrees, so pitch and roll are dropped. Example:
            // a yaw of 30 becomes -150.
            var tmp = transform.rotation.eulerAngles.y;
            transform.rotation = Quaternion.Euler(new Vector3(0, tmp - 180, 0));
            // Negative scale axes are made positive, which leaves mirroring to the _HorizontalFlip
            // material value.
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), Mathf.Abs(transform.localScale.y), Mathf.Abs(transform.localScale.z));
        }

        private void TimeFade(FootprintSystem system)
        {
            if (!doFade) return;
            // With FadeType.Count, only FootprintSystem.RemoveByCount removes footprints.
            if (system.Fade == FootprintSystem.FadeType.Time || system.Fade == FootprintSystem.FadeType.TimeOrCount)
            {
                // Example: with a FadeLength of 10 and _Time at 5, the curve is read at 0.5. If it
                // returns 0.4, both strengths drop to 40% of their starting values.
                float p = Fade.Evaluate(_Time / system.FadeLength);
                DiffuseStrength = _StartDiffuseStrength * p;
                NormalsStrength = _StartNormalsStrength * p;
                if (_Time > system.FadeLength)
                {
                    Destroy(gameObject);
                }
            }
        }

        private void DrawGizmo(bool selected)
        {
            // The outline is drawn in the footprint's local space as a unit cube, filled only
            // while active and enabled, and more opaque when selected.
            if (!Singleton<FootprintSystem>.Instance.DrawEditorGizmos) return;

            var col = new Color(0, .7f, 1f, selected ? .3f : .1f);

            Gizmos.matrix = transform.localToWorldMatrix;

            if (isActiveAndEnabled)
            {
                Gizmos.color = col;
                Gizmos.DrawCube(Vector3.zero, Vector3.one);
            }
            col.a = selected ? .5f : .2f;
            Gizmos.color = col;
            Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
        }
    }
}
